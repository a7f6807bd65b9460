/*
 * Fills one row for a friend list entry or for a player found by ID. Each Setup method takes one
 * record kind, stores it, requests its thumbnail asynchronously, fills the name, title,
 * civilization icon, age, level and time labels, then records the cell kind and enables the
 * UIButton. OnClickPanel uses that recorded kind to pick which stored record's person to open in
 * Profile, so a Setup call must come before any click.
 */
using UnityEngine;

public class FriendCell : MonoBehaviour
{
    /// <summary>
    /// Recorded by each Setup method; it selects which stored record OnClickPanel reads and which
    /// caption SetTimeLabel shows.
    /// </summary>
    private enum CellType
    {
        FRIEND,
        APPLY,
        APPROVAL,
        LOG,
        IDFOUND
    };

    [SerializeField]
    private UISprite heroIcon;
    [SerializeField]
    private UILabel nameLabel;
    [SerializeField]
    private UILabel lvLabel;
    [SerializeField]
    private UISprite honorIcon;
    [SerializeField]
    private UILabel honorLabel;
    [SerializeField]
    private UISprite technologyIcon;
    [SerializeField]
    private UILabel ageLabel;
    [SerializeField]
    private UILabel technologyLvLabel;
    [SerializeField]
    private UILabel statusLabel;
    [SerializeField]
    private UILabel timeLabel;
    [SerializeField]
    private UISprite snsIcon;

    private int index;
    /// <summary>
    /// Only the record matching type is read; the others keep whatever an earlier Setup stored.
    /// </summary>
    private Sisters.FriendWithPersonInfo friend;
    private Sisters.FriendRequestWithPersonInfo apply;
    private Sisters.FriendRequestWithPersonInfo approval;
    private Sisters.VisitorFootprintWithPersonInfo logBook;
    private Sisters.OtherPerson personFound;

    private CellType type;

    void Awake()
    {
    }

    public void SetupFriend(int index, Sisters.FriendWithPersonInfo friend)
    {
        this.friend = friend;

        // アイコンセット
        LoadThumbnailHelper.Load(() =>
        {
            // Runs when the thumbnail load completes; the atlas is looked up by icon name, and the
            // lambda captures the friend argument, not the field.
            heroIcon.atlas = LoadThumbnailHelper.Get(friend.person.IconGraphic, Daughters.CategoryEnum.Friend);
            heroIcon.spriteName = friend.person.IconGraphic;
        });

        // 名前セット
        nameLabel.text = friend.person.Name;

        // 称号セット
        if (null == friend.person.Title)
        {
            // With no title the honor icon gets its default sprite and the label a dash; when a
            // title exists only the label changes and honorIcon keeps its current sprite.
            honorIcon.spriteName = "bg-honor-1";
            honorLabel.text = "-";
        }
        else
        {
            honorLabel.text = friend.person.Title.Name;
        }

        // Technologyセット
        technologyIcon.spriteName = DMUtility.CivilizationToIconName(friend.person.MainCivilizationID, 0);

        ageLabel.text = friend.person.Age.ToString();
        technologyLvLabel.text = friend.person.main_civilization_level.ToString();
        // Friends show the time since their last login; SetTimeLabel gives this kind an empty
        // caption.
        SetTimeLabel(CellType.FRIEND, friend.person.LastLoginAt);
        // The SNS marker shows only for friends flagged IsSnsFriend; the other Setup methods hide
        // it, except SetupIDFound, which leaves it unchanged.
        this.snsIcon.gameObject.SetActive(friend.IsSnsFriend);
        
        type = CellType.FRIEND;
        // Enabling the UIButton makes the row tappable once it holds data.
        this.GetComponent<UIButton>().enabled = true;
    }

    public void SetupApply(int index, Sisters.FriendRequestWithPersonInfo apply)
    {
        this.apply = apply;

        // アイコンセット
        LoadThumbnailHelper.Load(()=>
        {
            heroIcon.atlas = LoadThumbnailHelper.Get(apply.person.IconGraphic, Daughters.CategoryEnum.Friend);
            heroIcon.spriteName = apply.person.IconGraphic;
        });

        // 名前セット
        nameLabel.text = apply.person.Name;

        if (null == apply.person.Title)
        {
            honorIcon.spriteName = "bg-honor-1";
            honorLabel.text = "-";
        }
        else
        {
            honorLabel.text = apply.person.Title.Name;
        }

        // Technologyセット
        technologyIcon.spriteName = DMUtility.CivilizationToIconName(apply.person.MainCivilizationID, 0);

        ageLabel.text = apply.person.Age.ToString();
        technologyLvLabel.text = apply.person.main_civilization_level.ToString();
        // Sent requests show the time since SentTime.
        SetTimeLabel(CellType.APPLY, apply.SentTime);

        this.snsIcon.gameObject.SetActive(false);

        type = CellType.APPLY;
        this.GetComponent<UIButton>().enabled = true;
    }

    public void SetupApproval(int index, Sisters.FriendRequestWithPersonInfo approval)
    {
        this.approval = approval;

        // アイコンセット
        LoadThumbnailHelper.Load(() =>
        {
            heroIcon.atlas = LoadThumbnailHelper.Get(approval.person.IconGraphic, Daughters.CategoryEnum.Friend);
            heroIcon.spriteName = approval.person.IconGraphic;
        });

        // 名前セット
        nameLabel.text = approval.person.Name;

        if (null == approval.person.Title)
        {
            honorIcon.spriteName = "bg-honor-1";
            honorLabel.text = "-";
        }
        else
        {
            honorLabel.text = approval.person.Title.Name;
        }

        // Technologyセット
        technologyIcon.spriteName = DMUtility.CivilizationToIconName(approval.person.MainCivilizationID, 0);

        ageLabel.text = approval.person.Age.ToString();
        technologyLvLabel.text = approval.person.main_civilization_level.ToString();
        // Incoming requests also show the time since SentTime, but under their own caption.
        SetTimeLabel(CellType.APPROVAL, approval.SentTime);

        this.snsIcon.gameObject.SetActive(false);

        type = CellType.APPROVAL;
        this.GetComponent<UIButton>().enabled = true;
    }

    public void SetupLogBook(int index, Sisters.VisitorFootprintWithPersonInfo logBook)
    {
        this.logBook = logBook;

        // アイコンセット
        LoadThumbnailHelper.Load(()=>
        {
            heroIcon.atlas = LoadThumbnailHelper.Get(logBook.person.IconGraphic, Daughters.CategoryEnum.Friend);
            heroIcon.spriteName = logBook.person.IconGraphic;
        });

        // 名前セット
        nameLabel.text = logBook.person.Name;

        if (null == logBook.person.Title)
        {
            honorIcon.spriteName = "bg-honor-1";
            honorLabel.text = "-";
        }
        else
        {
            honorLabel.text = logBook.person.Title.Name;
        }

        // Technologyセット
        technologyIcon.spriteName = DMUtility.CivilizationToIconName(logBook.person.MainCivilizationID, 0);

        ageLabel.text = logBook.person.Age.ToString();
        technologyLvLabel.text = logBook.person.main_civilization_level.ToString();
        // Footprints show the time since the visit.
        SetTimeLabel(CellType.LOG, logBook.VisitTime);

        this.snsIcon.gameObject.SetActive(false);
        
        type = CellType.LOG;
        this.GetComponent<UIButton>().enabled = true;
    }

    /// <summary>
    /// Fills the row for a player found by ID; personFound is the record OnClickPanel opens for
    /// this kind.
    /// </summary>
    public void SetupIDFound(Sisters.OtherPerson person, Sisters.OtherAlliance alliance)
    {
        this.personFound = person;
        // アイコンセット
        LoadThumbnailHelper.Load(()=>
        {
            heroIcon.atlas = LoadThumbnailHelper.Get(person.IconGraphic, Daughters.CategoryEnum.Friend);
            heroIcon.spriteName = person.IconGraphic;
        });

        // 名前セット
        nameLabel.text = person.Name;

        if (null == person.Title)
        {
            honorIcon.spriteName = "bg-honor-1";
            honorLabel.text = "-";
        }
        else
        {
            honorLabel.text = person.Title.Name;
        }

        // Technologyセット
        technologyIcon.spriteName = DMUtility.CivilizationToIconName(person.MainCivilizationID, 0);

        ageLabel.text = person.Age.ToString();
        technologyLvLabel.text = person.main_civilization_level.ToString();
        // Last login time with no caption, since IDFOUND has no case in SetTimeLabel.
        SetTimeLabel(CellType.IDFOUND, person.LastLoginAt);
        
        type = CellType.IDFOUND;
        this.GetComponent<UIButton>().enabled = true;
    }

    /// <summary>
    /// Opens the profile of the person behind the row in normal mode, picking the record by the
    /// kind the last Setup call recorded.
    /// </summary>
    public void OnClickPanel()
    {
        Sisters.OtherPerson person = null;

        switch (type)
        {
        case CellType.FRIEND:
            person = friend.person;
            break;
        case CellType.APPLY:
            person = apply.person;
            break;
        case CellType.APPROVAL:
            person = approval.person;
            break;
        case CellType.LOG:
            person = logBook.person;
            break;
        case CellType.IDFOUND:
            person = personFound;
            break;
        }

        Profile.Show(person.ID, false, Profile.Mode.NORMAL, null, null);
    }

    /// <summary>
    /// Sets the caption for the kind, which is empty for FRIEND and IDFOUND, and the elapsed-time
    /// text. The elapsed value is TimeUtil.UTUtcNow minus time, in whatever unit both share; for
    /// example, now 5000 and time 2000 pass 3000 to TimeFormat.BeforeTime.
    /// </summary>
    private void SetTimeLabel(CellType type, long time)
    {
        string label = string.Empty;

        statusLabel.text = string.Empty;
        switch(type)
        {
            case CellType.APPLY:
                label = Model.Instance.D.UIDicMapping.Get("FRIEND_APPLYING_LIST_APPLY_TIME_AGO");
                break;
            case CellType.APPROVAL:
                label = Model.Instance.D.UIDicMapping.Get("FRIEND_PENDING_LIST_APPLY_TIME_AGO");
                break;
            case CellType.LOG:
                label = Model.Instance.D.UIDicMapping.Get("FRIEND_TRACE_LIST_VISIT_TIME_AGO");
                break;
        }
        statusLabel.text = label;
        timeLabel.text = TimeFormat.BeforeTime(TimeUtil.UTUtcNow - time);
    }
}
