/*
 * Shows one civilization as a selectable cell. Setup stores the civilization and fills in its
 * image, icon and name, SetButtonEnable turns the cell's button on or off, and OnCellClicked opens
 * the civilization detail screen for the stored civilization.
 */
using UnityEngine;
using AtlasManager;
using Daughters;
using DataModel;

public class CivilizationFirstSelectCell : MonoBehaviour {

    [SerializeField]
    private UISprite civiImage;

    [SerializeField]
    private UISprite civiIcon;

    [SerializeField]
    private UILabel civiName;

    [SerializeField]
    private UIButtonAOE button;

    private ICivilization civilization;

    // =============================================================================
    /// <summary>
    /// 文明解説画面
    /// </summary>
    public void OnCellClicked()
    {
        // The detail screen is initialized inside the creation callback, so it receives whichever
        // civilization the last Setup call stored.
        UISceneManager.Instance.AddScreen("Prefabs/Civilization/CiviDetail", new TransitionBottom(), CategoryEnum.Opening,
            (go) =>
            {
                var detail = go.GetComponent<CivilizationDetail>();
                detail.Init(civilization);
            });
    }

    public void SetButtonEnable(bool enable)
    {
        button.isEnabled = enable;
    }

    public void Setup(ICivilization civilization)
    {
        this.civilization = civilization;

        civiImage.spriteName = DMUtility.CivilizationToFirstSelectImageName(civilization);
        civiIcon.spriteName = DMUtility.CivilizationToIconName(civilization.CivilizationID, 0);
        civiName.text = civilization.CivilizationMaster.Name;
    }
}
