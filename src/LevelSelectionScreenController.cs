/*
 * Runs the level selection screen. Init wires the top-bar and exit buttons to static events and
 * initialises the level buttons and detail panel. Show takes the player's currencies and progress,
 * sets each level button's status and hides the detail panel. While the screen is shown it handles
 * level button clicks by opening the detail panel above the button and scrolling to it. Update
 * refreshes the currency labels every frame once Show has supplied them.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionScreenController : BaseMonoBehaviour
{
    [Header("VehicleSelectionScreenController.Panels")]
    [SerializeField]
    private LevelSelectedPanelController levelSelectedPanelController = default;
    [SerializeField]
    private List<Button> levelSelectedExitButtons = default;
    [SerializeField]
    private List<LevelSelectionButtonController> levelSelectionButtonControllers = default;

    [Header("VehicleSelectionScreenController.Graphics")]
    [SerializeField]
    private ScrollRect scrollRect = default;
    [SerializeField]
    private Button returnButton = default;
    [SerializeField]
    private Button coinsButton = default;
    [SerializeField]
    private Button grimsButton = default;
    [SerializeField]
    private Button marketButton = default;
    [SerializeField]
    private Button settingsButton = default;
    [SerializeField]
    private Text coinsAmountText = default;
    [SerializeField]
    private Text grimsAmountText = default;

    private ProgressionData progressionData;

    private Currency coins;
    private Currency grims;

    private void Update()
    {
        // Both currencies stay null until Show assigns them, and Update can run before that.
        if (coins != null)
        {
            // The "n0" format adds group separators and drops decimals, so 12345 shows as "12,345"
            // under a culture that groups with commas.
            coinsAmountText.text = string.Format("{0:n0}", coins.value);
        }
        if (grims != null)
        {
            grimsAmountText.text = grims.value.ToString();
        }
    }

    public delegate void MarketButtonClickEventHandler();
    public static event MarketButtonClickEventHandler MarketButtonClickEvent = delegate { };
    public delegate void SettingsButtonClickEventHandler();
    public static event SettingsButtonClickEventHandler SettingsButtonClickEvent = delegate { };
    public delegate void ReturnButtonClickEventHandler();
    public static event ReturnButtonClickEventHandler ReturnButtonClickEvent = delegate { };

    public override void Init()
    {
        base.Init();

        // The coins, grims and market buttons all raise the same market event.
        coinsButton.onClick.AddListener(delegate { MarketButtonClickEvent.Invoke(); });
        grimsButton.onClick.AddListener(delegate { MarketButtonClickEvent.Invoke(); });
        marketButton.onClick.AddListener(delegate { MarketButtonClickEvent.Invoke(); });
        settingsButton.onClick.AddListener(delegate { SettingsButtonClickEvent.Invoke(); });
        returnButton.onClick.AddListener(delegate { ReturnButtonClickEvent.Invoke(); });
        levelSelectedExitButtons.ForEach(delegate (Button levelSelectedExitButton) { levelSelectedExitButton.onClick.AddListener(OnLevelSelectedExitButton); });
        levelSelectionButtonControllers.ForEach(delegate (LevelSelectionButtonController controller) { controller.Init(); });
        levelSelectedPanelController.Init();
    }

    public void Show(Player player)
    {
        Show();

        coins = player.coins;
        grims = player.grims;
        progressionData = player.playerData.progressionData;

        ShowLevelButtonControllers();

        levelSelectedPanelController.Hide();

        // This subscription and the unsubscribe in Hide limit click handling to the time the
        // screen is shown.
        LevelSelectionButtonController.SelectButtonClickEvent += OnSelectButtonClickEvent;
    }

    public override void Hide()
    {
        base.Hide();
        LevelSelectionButtonController.SelectButtonClickEvent -= OnSelectButtonClickEvent;
    }

    public void OnSelectButtonClickEvent(LevelID levelID, Vector3 position)
    {
        var levelData = progressionData.GetLevelDataByLevelID(levelID);

        // A level without saved progress gets a fresh LevelData, so the panel can still open for
        // it.
        if (levelData == null)
        {
            levelData = new LevelData(levelID);
        }

        levelSelectedPanelController.Show(levelData, position);

        // Scrolls vertically over 1 second with OutSine and leaves x unchanged. A button at y =
        // -800 with a 300-high panel gives a target of 800 - 150 = 650.
        scrollRect.content.DOAnchorPos(new Vector2(scrollRect.content.anchoredPosition.x, -position.y - levelSelectedPanelController.RectTransformSize.y / 2), 1f).SetEase(Ease.OutSine);
    }

    public void OnLevelSelectedExitButton()
    {
        levelSelectedPanelController.Hide();
    }

    private void ShowLevelButtonControllers()
    {
        // Index i is cast straight to LevelID, so the list order must match the LevelID order.
        for (int i = 0; i < levelSelectionButtonControllers.Count; i++)
        {
            var id = (LevelID)i;
            var levelData = progressionData.GetLevelDataByLevelID(id);
            // Saved data decides the status first, then availability from progression, then the
            // new-player case, and anything left is locked.
            if (levelData != null)
            {
                levelSelectionButtonControllers[i].Show(levelData.id, levelData.status);
            }
            else if (progressionData.IsLevelAvailable(id))
            {
                levelSelectionButtonControllers[i].Show(id, LevelStatus.Available);
            }
            else if (progressionData.IsNewPlayer && i == 0)
            {
                levelSelectionButtonControllers[i].Show(id, LevelStatus.Available);
            }
            else
            {
                levelSelectionButtonControllers[i].Show(id, LevelStatus.Locked);
            }
        }
    }
}
