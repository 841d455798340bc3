using UnityEngine;

/// <summary>
/// One row of the upgrade shop. A click unfolds its description and folds the other rows.
/// </summary>
public class UpgradeableItem : MonoBehaviour
{
    [SerializeField]
    private GameController.Upgradeable upgradeable;
    [SerializeField]
    private GameObject description;
    [SerializeField]
    private UITweener expandTween;

    public bool isExpanded;

    void OnClick()
    {
        ToogleText(!isExpanded);
    }

    public void ToogleText(bool expand)
    {
        isExpanded = expand;
        if (expand)
        {
            Panel_Upgrade shop = GetComponentInParent<Panel_Upgrade>();
            if (shop != null)
            {
                shop.FoldOthers(this);
            }
        }
        if (description != null)
        {
            description.SetActive(expand);
        }
        if (expandTween != null)
        {
            if (expand)
                expandTween.PlayForward();
            else
                expandTween.PlayReverse();
        }
    }

    /// <summary>The saved level of this upgrade; -1 = unlocked but not bought yet.</summary>
    public int GetUpgradeLevelFromSavegame()
    {
        return GameController.Instance.GetPowerupUpgradeLevel(upgradeable);
    }
}
