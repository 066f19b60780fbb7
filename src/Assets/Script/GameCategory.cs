/*
 * Binds one category cell. SetData loads the button and background sprites from Resources using
 * the model's icon names and stores the category's name and id. OnClick reports that id through
 * the cellClicked delegate to whatever handler is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏分类
/// </summary>
public class GameCategory : MonoBehaviour
{

    /// <summary>
    /// 分类按钮
    /// </summary>
    public Button gameCategoryButton;
    /// <summary>
    /// 分类编号
    /// </summary>
    public int index;
    /// <summary>
    /// 进度条
    /// </summary>
    public float amount;
    public GameObject ButtonBackground;
    /// <summary>
    /// 分类名字
    /// </summary>
    public string gameCategoryName = string.Empty;


    public delegate void CellClicked(int index);
    public CellClicked cellClicked;

    void Start()
    {

    }

    void Update()
    {

    }

    public void SetData(GameCategoryModel gameCategory)
    {
        // If no Sprite exists at this Resources path, the image's sprite is set to null.
        gameCategoryButton.GetComponent<Image>().sprite = Resources.Load("UI/Sprites/PetGameScene/GameCategories/" + gameCategory.icon, typeof(Sprite)) as Sprite;
        ButtonBackground.GetComponent<Image>().sprite = Resources.Load("UI/Sprites/PetGameScene/GameCategories/" + gameCategory.disabledIcon, typeof(Sprite)) as Sprite;
        gameCategoryName = gameCategory.name;
        // index holds the model's id, not the cell's position in a list, and OnClick reports that
        // id.
        index = gameCategory.id;
    }

    public void OnClick()
    {
        // Without an assigned handler, a click does nothing.
        if (cellClicked != null)
        {
            cellClicked(index);
        }
    }
}
