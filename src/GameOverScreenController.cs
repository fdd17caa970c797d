/*
 * Drives the game-over screen. Init wires the replay, return and extra-life buttons to static
 * events that other code subscribes to. Show(play) fills in the level totals and starts a
 * countdown coroutine. The countdown shows the extra-life button and timer panel, updates once a
 * second and hides them again at zero, while Hide stops it early.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameOverScreenController : BaseMonoBehaviour
{
	const string TEXT_SEPARATOR = " / ";

    [Header("GameOverScreenController")]
    [SerializeField] private Button replayButton = null;
    [SerializeField] private Button returnButton = null;
    [SerializeField] private Button extraLifeButton = null;
    [SerializeField] private Text timerText = null;
    [SerializeField] private Text totemsAmountText = null;
    [SerializeField] private Text grimsAmountText = null;
    [SerializeField] private Text chestAmountText = null;
    
    public delegate void ReplayButtonClickEventHandler();
	/// <summary>
	/// Each event starts with an empty delegate, so raising it with no subscribers does nothing
	/// instead of throwing.
	/// </summary>
	public static event ReplayButtonClickEventHandler ReplayButtonClickEvent = delegate {};
    
    public delegate void ReturnButtonClickEventHandler();
    public static event ReturnButtonClickEventHandler ReturnButtonClickEvent = delegate {};
    
    public delegate void ExtraLifeButtonClickEventHandler();
    public static event ExtraLifeButtonClickEventHandler ExtraLifeButtonClickEvent = delegate {};

    public override void Init()
    {
        base.Init();
        
        replayButton.onClick.AddListener(() => { ReplayButtonClickEvent(); });
        returnButton.onClick.AddListener(() => { ReturnButtonClickEvent(); });
        extraLifeButton.onClick.AddListener(() => { ExtraLifeButtonClickEvent(); });
    }

    public void Show(Play play)
    {
        base.Show();

        ShowPlay(play);

        StartCoroutine(TimerRoutine());
    }

    public override void Hide()
    {
        base.Hide();

        // Stopping the coroutines halts the countdown, so it no longer writes to the timer text;
        // the next Show starts it again from the full rule value.
        StopAllCoroutines();
    }

    private void ShowPlay(Play play)
    {
		// Only totems with isActive set are counted; with 2 of 3 active and a level total of 3,
		// the text reads "2 / 3".
		totemsAmountText.text = play.totemsData.Where(data => data.isActive).Count() + TEXT_SEPARATOR + Config.TotalLevelTotemAmount;
		grimsAmountText.text = play.grims.Count() + TEXT_SEPARATOR + Config.TotalLevelGrimsAmount;
        chestAmountText.text = ((play.chest == true) ? 1 : 0) + TEXT_SEPARATOR + Config.TotalLevelChestsAmount;
    }

	private IEnumerator TimerRoutine()
	{
        float timer = SingletonScriptableObject<Config>.Instance.rulesData.timeForExtraLife;

        ShowTimerPanel();

        // The timer drops by one each second, so a rule value of 3 shows 3, 2 and 1 before the
        // panel hides. A value of 0 or less skips the loop and hides the panel at once.
        while(timer > 0)
        {
            timerText.text = timer.ToString();
            yield return new WaitForSeconds(1);
            timer --;
        }

        HideTimerPanel();
    }

    private void ShowTimerPanel()
    {
        extraLifeButton.gameObject.SetActive(true);
        timerText.transform.parent.gameObject.SetActive(true);
    }

    private void HideTimerPanel()
    {
        extraLifeButton.gameObject.SetActive(false);
        timerText.transform.parent.gameObject.SetActive(false);
    }
}
