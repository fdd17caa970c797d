/*
 * A scene-level holder of references to the UI screens and shared panels, filled through public
 * fields. Init calls Init on each of them in a fixed order, screens first and then components, so
 * it needs every field assigned beforehand. Note that vehicle selection is initialised before
 * level selection, although the fields are declared the other way round.
 */
using UnityEngine;

public class ViewController : MonoBehaviour
{
    [Header("Screens")]
    public InitScreenController initScreenController;
    public NoConnectionScreenController noConnectionScreenController;
    public TitleScreenController titleScreenController;
    public LevelSelectionScreenController levelSelectionScreenController;
    public VehicleSelectionScreenController vehicleSelectionScreenController;
    public MarketScreenController marketScreenController;
    public LevelScreenController levelScreenController;
    public GameOverScreenController gameOverScreenController;
    public PauseScreenController pauseScreenController;
    public LevelCompleteScreenController levelCompleteScreenController;
    public LevelLoadScreenController levelLoadScreenController;
    public TutorialScreenController tutorialScreenController;
    [Header("Components")]
    public SettingsPanelController settingsPanelController;
    public MoreGamesPanelController moreGamesPanelController;
    /// <summary>
    /// Loader and vignette are typed only as BaseMonoBehaviour, so code using these fields can
    /// reach only BaseMonoBehaviour members such as Init, Show and Hide.
    /// </summary>
    public BaseMonoBehaviour loaderController;
    public PopUpController popUpController;
    public CrossPromoPanelController crossPromoPanelController;
    public RateUsPanelController rateUsPanelController;
    public PremiumLootBoxPanelController premiumLootBoxPanelController;
    public BaseMonoBehaviour vignettePanelController;

    #region Constructor
    /// <summary>
    /// Unity creates MonoBehaviours itself; this parameterless constructor does no setup, which is
    /// left to Init.
    /// </summary>
    public ViewController() { }
    #endregion

    public void Init()
    {
        // Screens
        initScreenController.Init();
        noConnectionScreenController.Init();
        titleScreenController.Init();
        vehicleSelectionScreenController.Init();
        levelSelectionScreenController.Init();
        marketScreenController.Init();
        levelScreenController.Init();
        gameOverScreenController.Init();
        pauseScreenController.Init();
        levelCompleteScreenController.Init();
        levelLoadScreenController.Init();
        tutorialScreenController.Init();
        // Components
        settingsPanelController.Init();
        moreGamesPanelController.Init();
        loaderController.Init();
        popUpController.Init();
        crossPromoPanelController.Init();
        rateUsPanelController.Init();
        premiumLootBoxPanelController.Init();
        vignettePanelController.Init();
    }
}
