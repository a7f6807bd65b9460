using DataModel;
using UnityEngine;

/// <summary>
/// The result panel of an enchant: the hero's level and experience before and after it.
/// </summary>
public class HeroEnchantResultCtrl : MonoBehaviour
{
    [SerializeField] private UILabel heroName;
    [SerializeField] private UILabel levelBefore;
    [SerializeField] private UILabel levelAfter;
    [SerializeField] private UILabel expGained;

    public void Setup(IHero before, IHero after)
    {
        heroName.text = after.Name;
        levelBefore.text = before.Level.ToString();
        levelAfter.text = after.Level.ToString();
        expGained.text = "+" + Mathf.Max(0, after.TotalExp - before.TotalExp);
    }
}
