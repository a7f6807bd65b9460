/*
 * Shows either a startup message or a remaining time with its description, according to the
 * display type passed to Show. A remaining time of zero hides both parts instead.
 */
using UnityEngine;

public class InformationBar : MonoBehaviour
{
    private const string ChangeTimeMsgKey = "CIVILIZATION_EXPAND_CHANGE_CONFIRM";
    private const string EvolveTimeMsgKey = "CIVILIZATION_SELECT_AGE_EVOLUTION_TIME";
    [SerializeField] private UILabel description;
    [SerializeField] private UILabel requiredTime;
    [SerializeField] private GameObject startupText;
    [SerializeField] private GameObject timeInfo;

    public enum DisplayType
    {
        Startup,
        ChangeTime,
        EvolveTime,
    }

    /// <summary>
    /// time is ignored for Startup.
    /// </summary>
    public void Show(DisplayType type, long time)
    {
        switch (type)
        {
            case DisplayType.Startup:
                DisplayForStartup();
                break;
            case DisplayType.ChangeTime:
                DisplayForChangeTime(time);
                break;
            case DisplayType.EvolveTime:
                DisplayForEvolveTime(time);
                break;
        }
    }

    /// <summary>
    /// Switches off both the startup text and the time info.
    /// </summary>
    public void Hide()
    {
        startupText.SetActive(false);
        timeInfo.SetActive(false);
    }

    private void DisplayForStartup()
    {
        startupText.SetActive(true);
        timeInfo.SetActive(false);
    }

    private void DisplayForChangeTime(long time)
    {
        // Zero means no time is left to show, so the bar is hidden rather than showing a zero
        // time.
        if (time == 0)
        {
            Hide();
            return;
        }
        startupText.SetActive(false);
        timeInfo.SetActive(true);
        requiredTime.text = TimeFormat.RemainTime(time);
        description.text = DMUtility.GetDicMappedString(ChangeTimeMsgKey);
    }

    /// <summary>
    /// Same flow as DisplayForChangeTime; only the description key differs.
    /// </summary>
    private void DisplayForEvolveTime(long time)
    {
        if (time == 0)
        {
            Hide();
            return;
        }
        startupText.SetActive(false);
        timeInfo.SetActive(true);
        requiredTime.text = TimeFormat.RemainTime(time);
        description.text = DMUtility.GetDicMappedString(EvolveTimeMsgKey);
    }
}
