/*
 * Gathers a person's avatar, tier, civilization, name and title into read-only properties, filled
 * once by one of two constructors. The parameterless one copies them from the local player's
 * service. The other derives them from a rival's data. Callers can then read either kind of person
 * the same way.
 */
using Sisters;

/// <summary>
/// The person side of the battle preparation panel: avatar, tier, civilization, name and title, of the local
/// player or of a rival.
/// </summary>
public class PersonInfo
{
    public string AvatarSpriteName { get; private set; }
    public string TierSpriteName { get; private set; }
    public string TierClassNumber { get; private set; }
    public string TierIconSpriteName { get; private set; }
    public int CivilizationId { get; private set; }
    public string Name { get; private set; }
    public string TitleSpriteName { get; private set; }
    public string TitleName { get; private set; }

    /// <summary>The local player.</summary>
    public PersonInfo()
    {
        var player = Model.Instance.D.PlayerService;
        AvatarSpriteName = player.IconGraphic;
        TierSpriteName = player.TierSpriteName;
        TierClassNumber = player.TierClassNumber;
        TierIconSpriteName = player.TierIconSpriteName;
        CivilizationId = player.MainCivilizationID;
        Name = player.Name;
        TitleSpriteName = player.TitleIconSpriteName;
        TitleName = player.TitleName;
    }

    /// <summary>A rival.</summary>
    public PersonInfo(OtherPerson person)
    {
        // For a rival, the tier's two sprite names are built from its tier type, and its class
        // number is turned to text here. The local player's service hands these values over as
        // strings that are copied as they are.
        var tier = person.TireClassMaster;
        AvatarSpriteName = person.IconGraphic;
        TierSpriteName = tier.tier_type.ToSpriteName(false);
        TierClassNumber = tier.class_number.ToString();
        TierIconSpriteName = tier.tier_type.ToTierIconSpriteName(false);
        CivilizationId = person.main_civilization_id;
        Name = person.name;
        TitleSpriteName = person.TitleIconSpriteName;
        TitleName = person.Title.Name;
    }
}
