/*
 * Shows a game item's icon and cost and lets the user drag it. The item follows the pointer during
 * the drag; on release it reports subIndexInCategory through cellClicked and snaps back to where
 * the drag began. Releasing it anywhere triggers the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GameItem : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{

    public delegate void CellClicked(int index);
    public CellClicked cellClicked;


    /// <summary>
    /// 游戏道具小图标
    /// </summary>
    public GameObject gameItemIcon;

    /// <summary>
    /// 消耗游戏币数量
    /// </summary>
    public Text cost;

    public int categoryId;
    public int subIndexInCategory;
    /// <summary>
    /// Recorded at the start of the drag and restored at the end, so the item always returns to its
    /// slot.
    /// </summary>
    private Vector3 InitPos;


    void Start()
    {

    }

    void Update()
    {

    }

    public void SetData(GameItemModel gameItem)
    {
        gameItemIcon.GetComponent<Image>().sprite = Resources.Load("UI/Sprites/PetGameScene/GameItem/" + gameItem.icon, typeof(Sprite)) as Sprite;
        cost.text = string.Empty + gameItem.cost;
        categoryId = gameItem.categoryId;
        subIndexInCategory = gameItem.subIndexInCategory;
    }


    public void OnBeginDrag(PointerEventData eventData)
    {
        InitPos = transform.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector3 globalMousePos;
        // Projects the current mouse position onto the plane of this RectTransform using the main
        // camera.
        RectTransformUtility.ScreenPointToWorldPointInRectangle(transform as RectTransform, Input.mousePosition, Camera.main, out globalMousePos);
        transform.position = globalMousePos;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (cellClicked != null)
        {
            // Reports the item's position within its category, not categoryId.
            cellClicked(subIndexInCategory);
        }

        //拖拽结束后回到初始位置
        transform.position = InitPos;
    }
}
