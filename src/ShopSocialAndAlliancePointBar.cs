/*
 * Header bar that shows alliance points in the shop. Show reveals the points only when the player
 * is master of their alliance and hides them otherwise. RefreshLabel updates the number without
 * changing visibility, and the purchase dialog calls it after a buy.
 */
using UnityEngine;

public class ShopSocialAndAlliancePointBar : MonoBehaviour
{
    [SerializeField] private GameObject alliancePoint = null;
    [SerializeField] private UILabel alliancePointLabel = null;
    
    private bool isShow
    {
        get { return Utility.IsCurrentScreen<ShopBase>(); }
    }

    public void Show()
    {
        // The alliance is checked for null before its master is read.
        if (Model.Instance.D.AllianceService.MyAlliance != null
                && Model.Instance.D.AllianceService.MyAlliance.MasterPerson.ID == Model.Instance.D.PlayerService.ID)
        {
            alliancePointLabel.text = Model.Instance.D.AllianceService.MyAlliance.CurrentAlliancePoint.ToString();
            alliancePoint.SetActive(true);
        }
        else
        {
            alliancePoint.SetActive(false);
        }
    }

    public void RefreshLabel()
    {
        // Returns when there is no alliance. Visibility is left as Show set it.
        if (Model.Instance.D.AllianceService.MyAlliance == null) return;
        alliancePointLabel.text = Model.Instance.D.AllianceService.MyAlliance.CurrentAlliancePoint.ToString();
    }
}
