using UnityEngine;

public partial class GBoundryCreate
{
    // Border sprites (GBoundry.boundrySprite): 3 pieces for each corner shape, one straight piece a side, one small corner each.
    static readonly int[] straightPic = { 7, 8, 3, 17 };        // side: up, down, left, right
    static readonly int[] cornerPics = { 14, 4, 11, 0 };        // first of 3; by quadrant: up-left, up-right, down-left, down-right
    static readonly int[] smallCornerPic = { 9, 18, 10, 19 };   // by quadrant

    // Picture and world position of one border piece of the cell at basePos.
    // side: 0 row-1, 1 row+1, 2 column-1, 3 column+1; corner: end of that side (0 towards row-1 / column-1);
    // shape: 0 outer corner, 1 inner corner, 2 straight; three: this shape takes 3 pieces (piece 0..2).
    static void GetBoundryPiece(Vector3 basePos, int side, int corner, int piece, int shape, bool three, out int picIndex, out Vector3 pos)
    {
        picIndex = -1;
        pos = basePos;
        if (side < 0 || side > 3 || piece < 0 || piece > (three ? 2 : 0))
        {
            return;
        }
        float half = GUtils.GetCellSize() * 0.5f;
        float quarter = half * 0.5f;
        // corner point of the side's end, in half cells
        int px = side == 2 ? -1 : (side == 3 ? 1 : (corner == 0 ? -1 : 1));
        int py = side == 0 ? 1 : (side == 1 ? -1 : (corner == 0 ? 1 : -1));
        Vector3 point = new Vector3(basePos.x + px * half, basePos.y + py * half, basePos.z);
        if (shape == 2)
        {
            Vector3 edge = new Vector3(basePos.x + (side > 1 ? px * half : 0), basePos.y + (side < 2 ? py * half : 0), basePos.z);
            picIndex = straightPic[side];
            pos = (edge + point) * 0.5f;
            return;
        }
        // quadrant round the point: the cell itself for an outer corner, the open neighbour for an inner one
        int qx = -px;
        int qy = -py;
        if (shape == 1)
        {
            qx = side < 2 ? -px : px;
            qy = side < 2 ? py : -py;
        }
        int quadrant = (qx > 0 ? 1 : 0) + (qy < 0 ? 2 : 0);
        if (!three)
        {
            picIndex = smallCornerPic[quadrant];
            pos = point;
            return;
        }
        picIndex = cornerPics[quadrant] + piece;
        pos = point;
        if (piece == 0)
        {
            pos.x += qx * quarter;
        }
        else if (piece == 2)
        {
            pos.y += qy * quarter;
        }
    }

    // Board border: an outer corner takes 3 pieces, an inner corner one.
    static public void GetMapBoundryPicIndexAndPos(Vector3 basePos, int side, int corner, int piece, int boundryType, out int picIndex, out Vector3 pos)
    {
        GetBoundryPiece(basePos, side, corner, piece, boundryType, boundryType == 0, out picIndex, out pos);
    }

    // River border: drawn inside the water, so an inner corner takes 3 pieces and an outer one a single piece.
    static public void GetWaterBoundryPicIndexAndPos(Vector3 basePos, int side, int corner, int piece, int boundryType, out int picIndex, out Vector3 pos)
    {
        GetBoundryPiece(basePos, side, corner, piece, boundryType, boundryType == 1, out picIndex, out pos);
    }
}
