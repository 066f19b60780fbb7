using UnityEngine;

/// <summary>
/// The level map's controller: entered after "Next", "Retry" or a quit (keyLevelPanelType not 0), it opens the
/// pre-level dialog for UIUserDatasMgr's level. GameTaskPanel.ClosePanel puts the type back to 0.
/// </summary>
public class LevelMap : MonoBehaviour
{
    void Start()
    {
        if (UIUserDatasMgr.GetLevelPanelType() != 0)
        {
            SaUIMgr.Current.SetStartPanel();
        }
    }
}
