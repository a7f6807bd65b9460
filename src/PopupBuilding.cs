/*
 * Shows a building's progress bar along with a sprite that also serves as a cancel button.
 * Assigning Data hooks the data's percent callback to the bar and shows its icon. Tapping the
 * popup switches the sprite between that icon and a cancel image, and the sprite's button, which
 * raises OnCancel, is enabled only while the cancel image is shown. Awake must run before Data is
 * assigned, because the setter uses spriteType.
 */
using System;
using UnityEngine;

public class PopupBuilding : MonoBehaviour {
    private UIProgressBar pb;
    private UIButton buttonCancel;
    private UISprite spriteType;
    private DataType data;
    private UIAtlas commonAtlas;
    private Home.BuildingObject buildingObj;
    public Home.BuildingObject Building{
        set { buildingObj = value; }
        get { return buildingObj; }
    }
    
    public event System.Action OnCancel;
    
    /// <summary>
    /// Progress value holder; the PercentDone setter calls onPercentChanged only when the value
    /// changes, so setting 0.5 twice fires once.
    /// </summary>
    public class DataType {
        float percentDone = 0f;
        public Action onPercentChanged;
        public string icon;
        public string atlas;
        public object data;
        
        public float PercentDone {
            get { return percentDone; }
            set {
                if (value != percentDone) {
                    percentDone = value;
                    if (onPercentChanged != null) {
                        onPercentChanged();
                    }
                }
            }
        }
    }

    public DataType Data {
        get { return data; }
        // Assigning the same object does nothing; a new object gets its onPercentChanged replaced
        // by this popup's handler, reloads the atlas only when the name differs, and syncs the bar
        // at once.
        set {
            if (value != data) {
                data = value;
                data.onPercentChanged = OnPercentDoneChanged;
                if (spriteType.atlas.name != data.atlas) {
                    spriteType.atlas = Resources.Load<UIAtlas>(data.atlas);
                }
                if (spriteType.spriteName != data.icon) {
                    spriteType.spriteName = data.icon;
                }
                OnPercentDoneChanged();
            }
        }
    }

    public void UpdateAnchor() {
        // Includes inactive children, so hidden widgets are re-anchored too.
        UIWidget[] widgets = GetComponentsInChildren<UIWidget>(true);
        for (int i = 0, imax = widgets.Length; i < imax; ++i) {
            widgets[i].UpdateAnchors();
        }
    }

    void Awake() {
        // The cancel button and the type sprite are components on one child object named
        // "spriteType".
        Transform trCancel = Utility.FindInChildrenByName(transform, "spriteType");
        
        var uiButton = GetComponent<UIButton>();
        pb = GetComponent<UIProgressBar>();
        buttonCancel = trCancel.GetComponent<UIButton>();
        spriteType = trCancel.GetComponent<UISprite>();

        EventDelegate.Add(uiButton.onClick, OnWholeClicked);
        EventDelegate.Add(buttonCancel.onClick, OnCancelClicked);
        
        // Cancel starts disabled, and OnEnable disables it again each time the popup is enabled.
        buttonCancel.enabled = false;
        // Kept so OnWholeClicked can compare atlases by reference.
        commonAtlas = Resources.Load<UIAtlas>("Prefabs/Atlas/ui-CommonAtlas");
    }

    void OnCancelClicked() {
        if (OnCancel != null) {
            OnCancel();
        }
    }
    
    void OnEnable() {
        buttonCancel.enabled = false;
    }

    void OnDisable() {
    }

    void OnPercentDoneChanged() {
        pb.value = data.PercentDone;
    }

    void OnWholeClicked() {
        // A tap on the popup toggles between the cancel image with cancel enabled and the data
        // icon with cancel disabled. The comparison uses the loaded common atlas itself, not its
        // name or resource path.
        if (spriteType.atlas != commonAtlas
             ||spriteType.spriteName != "btn-cancel") {
            spriteType.atlas = commonAtlas;
            spriteType.spriteName = "btn-cancel";
            buttonCancel.normalSprite = "btn-cancel";
            buttonCancel.enabled = true;
        } else {
            buttonCancel.enabled = false;
            spriteType.atlas = Resources.Load<UIAtlas>(data.atlas);
            spriteType.spriteName = data.icon;
            buttonCancel.normalSprite = data.icon;
        }
    }
}
