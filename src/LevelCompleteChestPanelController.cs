/*
 * Shows a chest-opening panel that hands off to a prize panel. Show stores the prize, displays the
 * chest and starts the "Opening" animation with ShowPrizePanel as its callback. The prize panel's
 * return and ok buttons both close the whole controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelCompleteChestPanelController : BaseMonoBehaviour
{
    [Header("Chest Panel")]
    [SerializeField] private GameObject chestPanel = null;
    [SerializeField] private OnAnimationTriggerBehaviour animBehaviour = null;

    [Header("Prize Panel")]
    [SerializeField] private GameObject prizePanel = null;
    [SerializeField] private Image prizeThumb = null;
    [SerializeField] private Text prizeText = null;
    [SerializeField] private Button returnButton = null;
    [SerializeField] private Button okButton = null;

    private CatalogPrize prize;

	public override void Init()
	{
        base.Init();

        returnButton.onClick.AddListener(Hide);
        okButton.onClick.AddListener(Hide);

        animBehaviour.Init();
    }

    public void Show(CatalogPrize prize)
    {
        base.Show();

        this.prize = prize;

        chestPanel.SetActive(true);
        prizePanel.SetActive(false);

        animBehaviour.Show("Opening", ShowPrizePanel);
    }

    public void ShowPrizePanel()
    {
        prizePanel.SetActive(true);

        Sprite sprite = null;

        // ShowPrizePanel reads the prize stored by Show. A currency bundle looks up its thumb by
        // currency code, and a power-up by its first item id, which needs itemsIds to hold at
        // least one entry. Any other prize type leaves the sprite null.
        switch(prize.prizeType)
        {
            case PrizeType.CurrencyBundle:
                sprite = ResourcesSystem.Instance.GetPrizeThumbByID(prize.currency.code.ToString());   
                break;
            case PrizeType.PowerUp:
                sprite = ResourcesSystem.Instance.GetPowerUpThumbByID(prize.itemsIds[0]); 
                break;
        }

        prizeThumb.sprite = sprite;
        prizeText.text = prize.displayName;
    }
}
