/*
 * Searches for a player by numeric ID: shows the player's own ID, accepts only typed digits and
 * hyphens, regroups the text into threes as it changes, and on search strips the hyphens and asks
 * PlayerService for that profile. A found player opens in Profile; a miss shows the warning label.
 * waitingForResponse blocks repeat searches until either callback runs, and hiding the screen
 * empties the input and takes focus from it.
 */
using System.Text;

using UnityEngine;

using Sisters;

public class IdSearchForm : UISceneNode
{
    [SerializeField]
    private UILabel yourIDValue;
    [SerializeField]
    private UIInput uiInput;
    [SerializeField]
    private GameObject editArea;
    [SerializeField]
    private UILabel notFoundWarning;
    
    /// <summary>
    /// True from a search request until OnIdFound or OnIdNotFound runs; reset on each showing.
    /// </summary>
    bool waitingForResponse = false;

    public override string Name
    {
        get { return "OPTION_ID_SEARCH_MAIN_TITLE"; }
    }

    public override UISceneAttributes Attributes
    {
        get
        {
            return UISceneAttributes.ButtonClose
                        | UISceneAttributes.ResourcesUI
                        | UISceneAttributes.WeakHeader
                        | UISceneAttributes.WeakFrame;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // Each typed character passes through IntAndHyphen before it enters the input.
        this.uiInput.onValidate = IntAndHyphen;
    }

    public override void PreloadChildren()
    {
        ResourceManager.EnsureCreation();
        // The Profile prefab is loaded synchronously in advance so OnIdFound can open it at once.
        ResourceManager.AddLoadRequest("Prefabs/Profile/Profile", Daughters.PriorityEnum.Synchronous, Daughters.LifeTimeEnum.OnLevelChange);

        base.PreloadChildren();
    }

    protected override void OnShowing()
    {
        base.OnShowing();
        this.waitingForResponse = false;
        this.notFoundWarning.enabled = false;
        this.yourIDValue.text = HyphenSeparate(Model.Instance.D.PlayerService.ID.ToString());
    }

    protected override void OnHiding()
    {
        base.OnHiding();
        this.ClearEditArea();
    }

    public void Setup()
    {
    }

    // EventDelegateからの入力操作
    public void OnSearchButtonTapped()
    {
        if (this.waitingForResponse)
        {
            return;
        }

        // An empty field sends no request.
        if (this.uiInput.value.Length < 1)
        {
            return;
        }

        int searchId = this.GetInputIntValue();

        this.waitingForResponse = true;
        Model.Instance.D.PlayerService.GetProfile(searchId, OnIdFound, OnIdNotFound);
    }

    private void OnIdFound(OtherPerson person, OtherAlliance alliance)
    {
        Profile.Show(person.ID, false, Profile.Mode.NORMAL, null, null);
        this.notFoundWarning.enabled = false;
        this.waitingForResponse = false;
    }

    private void OnIdNotFound()
    {
        this.notFoundWarning.enabled = true;
        this.waitingForResponse = false;
    }

    private void ClearEditArea()
    {
        this.uiInput.value = string.Empty;
        // Sends OnSelect false to take focus away from the edit area.
        UICamera.Notify(this.editArea, "OnSelect", false);
    }

    // IDが整数や-ではない場合は[、]のようにかけるように空文字を返す
    private char IntAndHyphen(string text, int charIndex, char addedChar)
    {
        if (('0' <= addedChar && addedChar <= '9') || addedChar == '-')
        {
            return addedChar;
        }
        else
        {
            // Returning the null character makes the input discard the typed character.
            return '\0';
        }
    }

    public void OnValueChanged()
    {
        // Reformats on every change with the cap applied, so typing 1234 becomes 123-4; any
        // non-empty result also hides the not-found warning.
        string buf = HyphenSeparate(this.uiInput.value, 11);
        if (0 < buf.Length)
        {
            this.notFoundWarning.enabled = false;
        }

        this.uiInput.value = buf;
    }

    // ハイフンを挿入して、完成した文字列を返す
    private string  HyphenSeparate(string raw, int maxLen = -1)
    {
        // Drops hyphens and leading zeros, then puts a hyphen before every fourth digit, so
        // 0012345 becomes 123-45. With a positive maxLen the result is cut to at most 11
        // characters: 1234567890 formats as 123-456-789-0 and is cut to 123-456-789.
        StringBuilder sb = new StringBuilder();
        int cnt = 0;
        for (int i = 0; i < raw.Length; i++)
        {
            char c = raw[i];

            if (c == '-')
            {
                continue;
            }

            // A zero is skipped only while nothing has been appended, so inner zeros stay: 105
            // remains 105.
            if (c == '0' && sb.Length == 0)
            {
                continue;
            }

            if (cnt == 3)
            {
                sb.Append('-');
                cnt = 0;
            }

            sb.Append(c);
            cnt++;
        }

        if (sb.Length == 0)
        {
            return string.Empty;
        }
        else if (0 < maxLen)
        {
            return sb.ToString(0, Mathf.Min(11, sb.Length));
        }
        else
        {
            return sb.ToString();
        }
    }

    // ハイフンを除いた整数を返す(空文字は0)
    private int GetInputIntValue()
    {
        // Skips every non-digit, so 123-456 yields 123456 and an empty field yields 0.
        int ret = 0;
        string text = this.uiInput.value;
        for (int i = 0; i < text.Length;i++)
        {
            char c = text[i];
            if ('0' <= c && c <= '9')
            {
                ret = ret * 10 + c - '0';
            }
        }
        return ret;
    }
}
