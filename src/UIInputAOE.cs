/// <summary>
/// The game's text input: the text may run past the limit of characters that the game allows, and says so.
/// </summary>
public class UIInputAOE : UIInput
{
    [UnityEngine.SerializeField] private int charactorLimitAOE;

    /// <summary>The most characters the game takes; 0 for no limit.</summary>
    public int CharactorLimitAOE
    {
        get { return charactorLimitAOE; }
        set { charactorLimitAOE = value; }
    }

    /// <summary>True when the text is longer than the limit.</summary>
    public bool IsOverflow
    {
        get { return CharactorLimitAOE > 0 && value.Length > CharactorLimitAOE; }
    }
}
