/*
 * Fills a status bar with a civilization's age, level and experience within its level, or with
 * only a level when given a bare number.
 */
using UnityEngine;
using DataModel;

public class CivilizationStatusBar : MonoBehaviour
{
    [SerializeField] private UILabel ageTitle;
    [SerializeField] private UILabel age;
    [SerializeField] private UILabel level;
    [SerializeField] private UILabel exp;
    [SerializeField] private GameObject expObj;

    public void Init(ICivilization civilization)
    {
        // Locked civilizations show dashes for age and level, but the experience text is still
        // filled from their values.
        if (civilization.IsLocked) { SetCivilizationAgeForLocked(); SetCivilizationLevelForLocked(); }
        else { SetCivilizationAge(civilization.Age); SetCivilizationLevel(civilization.Level); }
        SetCivilizationExp(civilization.CurrentLevelExp, civilization.NextLevelExp, civilization.Exp);
        expObj.SetActive(true);
    }

    public void Init(int civilizationLevel)
    {
        SetCivilizationLevel(civilizationLevel);
        // This overload sets only the level and hides the experience row; the age label keeps
        // whatever it showed before.
        expObj.SetActive(false);
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    private void SetCivilizationAge(int value)
    {
        age.text = DMUtility.AgeToRomanNum(value);
    }

    private void SetCivilizationLevel(int value)
    {
        level.text = value.ToString();
    }

    private void SetCivilizationAgeForLocked()
    {
        age.text = "--";
    }

    private void SetCivilizationLevelForLocked()
    {
        level.text = "--";
    }
    
    private void SetCivilizationExp(int current, int next, int userExp)
    {
        // Shows progress within the current level: with current 100, next 250 and userExp 160, the
        // text is 60/150.
        exp.text = string.Format("{0}/{1}", userExp - current, next - current);
    }
}
