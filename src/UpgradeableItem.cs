using UnityEngine;

/// <summary>
/// One row of the upgrade shop. A click unfolds its description and folds the other rows; its buy
/// button buys the next level for coins.
/// </summary>
public class UpgradeableItem : MonoBehaviour
{
    [SerializeField]
    private GameController.Upgradeable upgradeable;
    [SerializeField]
    private GameObject description;
    [SerializeField]
    private UITweener expandTween;
    /// <summary>The price of each level from the first; their count is the highest level.</summary>
    [SerializeField]
    private int[] prices;
    [SerializeField]
    private UILabel levelLabel;
    [SerializeField]
    private UILabel priceLabel;

    public bool isExpanded;

    void OnEnable()
    {
        ShowLevel();
    }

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

    /// <summary>
    /// Buys the next level: refused while locked or at the highest level; too few coins open the
    /// coin offers.
    /// </summary>
    public void Button_Buy()
    {
        int level = GetUpgradeLevelFromSavegame();
        int bought = Mathf.Max(0, level);
        if (level == 0 || bought >= prices.Length)
        {
            AudioController.Instance.PlaySound(SoundClip.ButtonBlocked);
            return;
        }
        int price = prices[bought];
        if (GameController.Instance.GetPlayerCoins() < price)
        {
            PanelsController.Instance.Offers.SetShownItems(Panel_Offers.Items.Coins);
            PanelsController.Instance.OpenPanel(PanelsController.Instance.Offers, true, 0);
            return;
        }
        AudioController.Instance.PlaySound(SoundClip.BuyUpgrade);
        GameController.Instance.SetPlayerCoins(GameController.Instance.GetPlayerCoins() - price);
        GameController.Instance.SetPowerupUpgradeLevel(upgradeable, bought + 1);
        PanelsController.Instance.MenuHUD.UpdateCoinLabel();
        HOFController.instance.SendInfo(new HOFInfo.HOFGameInfo(HOFInfo.HOFGameInfo.Target.Expenses, new object[] { price }));
        ShowLevel();
    }

    /// <summary>Shows the bought levels of the highest and the next level's price (locked: "Locked").</summary>
    void ShowLevel()
    {
        int level = GetUpgradeLevelFromSavegame();
        int bought = Mathf.Max(0, level);
        levelLabel.text = bought + "/" + prices.Length;
        priceLabel.text = level == 0 ? galrerel.Language.Get("T_LOCKED") : bought < prices.Length ? prices[bought].ToString() : string.Empty;
    }
}
