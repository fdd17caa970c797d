/*
 * Shows the current level's number, lives and collection counters. Show stores the level's play
 * state, which Update then reads every frame to refresh the counter texts against the Config
 * totals.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayPanelController : BaseMonoBehaviour
{
    [SerializeField] private LivesPanelController livesPanelController;
    [SerializeField] private Text levelIndexText;
    [SerializeField] private Text totemsText;
    [SerializeField] private Text grimsText;
    [SerializeField] private Text chestsText;

    private Play play;

    private void Update()
    {
        if (play == null)
        {
            return;
        }

        ShowPlayTexts();
    }

    public override void Init()
    {
        base.Init();

        livesPanelController.Init();
    }

    public void Show(Level level)
    {
        base.Show();

        play = level.play;

        // The level id is zero-based and is shown as two digits, so id 0 shows "01" and id 11
        // shows "12".
        levelIndexText.text = ((int)level.id + 1).ToString("00");
        livesPanelController.Show(play.lives);
    }

    private void ShowPlayTexts()
    {
        totemsText.text = play.ActiveTotemAmount.ToString() + " / " + Config.TotalLevelTotemAmount;
        grimsText.text = play.grims.Count + " / " + Config.TotalLevelGrimsAmount;
        // The chest is shown as 1 when play.chest is true and 0 otherwise, out of the configured
        // total.
        chestsText.text = (play.chest ? 1 : 0) + " / " + Config.TotalLevelChestsAmount;
    }
}
