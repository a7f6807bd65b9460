/*
 * Shows which soldier classes a hero's bonus covers and highlights the class that matches the
 * current soldier. Each call to Setup first hides every icon and effect, switches on the ones
 * chosen by the two class arguments, and then repositions the grid. It returns the highlighted
 * effect widget, or null when nothing is highlighted. The grid is repositioned again whenever the
 * object is enabled.
 */
using UnityEngine;

public class DeckHeroClassMatchingCtrl : MonoBehaviour
{
    /// <summary>
    /// Grid that lays out the class icons, repositioned after visibility changes so its layout
    /// matches which icons are active.
    /// </summary>
    [SerializeField] private UIGrid heroClassGrid;
    /// <summary>
    /// Each class has a pair of objects: the icon marks that the hero bonus covers the class, and
    /// the effect widget marks that the soldier is of that class.
    /// </summary>
    [SerializeField] private GameObject heroBonusMilitiaIcon;
    [SerializeField] private UIWidget heroBonusMilitiaEffect;
    [SerializeField] private GameObject heroBonusSpearmanIcon;
    [SerializeField] private UIWidget heroBonusSpearmanEffect;
    [SerializeField] private GameObject heroBonusArcherIcon;
    [SerializeField] private UIWidget heroBonusArcherEffect;
    [SerializeField] private GameObject heroBonusCavalryIcon;
    [SerializeField] private UIWidget heroBonusCavalryEffect;

    /// <summary>
    /// Clears all eight objects so Setup starts from a blank state; without it, icons left on by an
    /// earlier call would stay visible.
    /// </summary>
    private void HideAllClassIcon()
    {
        heroBonusMilitiaIcon.SetActive(false);
        heroBonusMilitiaEffect.gameObject.SetActive(false);
        heroBonusSpearmanIcon.SetActive(false);
        heroBonusSpearmanEffect.gameObject.SetActive(false);
        heroBonusCavalryIcon.SetActive(false);
        heroBonusCavalryEffect.gameObject.SetActive(false);
        heroBonusArcherIcon.SetActive(false);
        heroBonusArcherEffect.gameObject.SetActive(false);
    }

    /// <summary>
    /// Example: bonus archer with soldier cavalry shows only the archer icon and returns null.
    /// Bonus archer with soldier archer also shows the archer effect and returns it.
    /// </summary>
    public UIWidget Setup(
            Sisters.SoldierCategory heroBonusClass,
            Sisters.SoldierCategory soldierClass)
    {
        HideAllClassIcon();

        // Stays null unless an effect is switched on, so callers must handle a null result.
        UIWidget soldierIcon = null;
        switch (heroBonusClass)
        {
            case Sisters.SoldierCategory.militia:
                heroBonusMilitiaIcon.SetActive(true);
                if (heroBonusClass == soldierClass)
                {
                    heroBonusMilitiaEffect.gameObject.SetActive(true);
                    soldierIcon = heroBonusMilitiaEffect;
                }
                break;
            case Sisters.SoldierCategory.spear_man:
                heroBonusSpearmanIcon.SetActive(true);
                if (heroBonusClass == soldierClass)
                {
                    heroBonusSpearmanEffect.gameObject.SetActive(true);
                    soldierIcon = heroBonusSpearmanEffect;
                }
                break;
            case Sisters.SoldierCategory.cavalry:
                heroBonusCavalryIcon.SetActive(true);
                if (heroBonusClass == soldierClass)
                {
                    heroBonusCavalryEffect.gameObject.SetActive(true);
                    soldierIcon = heroBonusCavalryEffect;
                }
                break;
            case Sisters.SoldierCategory.archer:
                heroBonusArcherIcon.SetActive(true);
                if (heroBonusClass == soldierClass)
                {
                    heroBonusArcherEffect.gameObject.SetActive(true);
                    soldierIcon = heroBonusArcherEffect;
                }
                break;
            // The bonus covers every class, so all four icons show and the effect follows
            // soldierClass alone. A soldierClass outside the four cases inner-matched here leaves
            // every effect off and returns null.
            case Sisters.SoldierCategory.all:
                heroBonusMilitiaIcon.SetActive(true);
                heroBonusSpearmanIcon.SetActive(true);
                heroBonusCavalryIcon.SetActive(true);
                heroBonusArcherIcon.SetActive(true);
                switch (soldierClass)
                {
                    case Sisters.SoldierCategory.militia:
                        heroBonusMilitiaEffect.gameObject.SetActive(true);
                        soldierIcon = heroBonusMilitiaEffect;
                        break;
                    case Sisters.SoldierCategory.spear_man:
                        heroBonusSpearmanEffect.gameObject.SetActive(true);
                        soldierIcon = heroBonusSpearmanEffect;
                        break;
                    case Sisters.SoldierCategory.cavalry:
                        heroBonusCavalryEffect.gameObject.SetActive(true);
                        soldierIcon = heroBonusCavalryEffect;
                        break;
                    case Sisters.SoldierCategory.archer:
                        heroBonusArcherEffect.gameObject.SetActive(true);
                        soldierIcon = heroBonusArcherEffect;
                        break;
                }
                break;
        }

        // Runs after all toggling so the grid lays out against the icons' final active states.
        heroClassGrid.Reposition();

        return soldierIcon;
    }

    /// <summary>
    /// Repositions on every enable as well, so the layout is recomputed whenever the object becomes
    /// active again.
    /// </summary>
    private void OnEnable()
    {
        heroClassGrid.Reposition();
    }
}
