/*
 * Shows a currency reward with an option to double it. Show turns on the double-prize button and
 * timer, passes the reward value to the additive text behaviour and starts a per-second countdown.
 * The countdown hides the button and timer when it runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelCompletePrizePanelController : BaseMonoBehaviour
{
    [SerializeField] private Button returnButton = null;
    [SerializeField] private AdditiveValueTextBehaviour valueTextBehaviour = null;
    [SerializeField] private Button okButton = null;
    [SerializeField] private Button doublePrizeButton = null;
    [SerializeField] private Text timerText = null;

    public delegate void DoublePrizeButtonClickEventHandler();
    public static event DoublePrizeButtonClickEventHandler DoublePrizeButtonClickEvent = delegate {};

    public override void Init()
    {
        base.Init();

        returnButton.onClick.AddListener(Hide);
        okButton.onClick.AddListener(Hide);

        // Doubling passes twice the current value and the current value, for example 300 and 150
        // for a reward of 150, with Hide as the last argument. It then hides the button and timer
        // so the offer can't be clicked again, and only after that raises the static event.
        doublePrizeButton.onClick.AddListener(() => 
        {
            valueTextBehaviour.Show(valueTextBehaviour.currentValue * 2, valueTextBehaviour.currentValue, Hide);
            HideTimerPanel();
            DoublePrizeButtonClickEvent();
        });

        valueTextBehaviour.Init();
    }

    public void Show(Currency currency)
    {
        base.Show();

        ShowTimerPanel();

        valueTextBehaviour.Show(currency.value, 0, null);

        StartCoroutine(TimerRoutine());
    }

	private IEnumerator TimerRoutine()
	{
        float timer = SingletonScriptableObject<Config>.Instance.rulesData.timeForExtraLife;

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
        doublePrizeButton.gameObject.SetActive(true);
        timerText.transform.parent.gameObject.SetActive(true);
    }

    private void HideTimerPanel()
    {
        doublePrizeButton.gameObject.SetActive(false);
        timerText.transform.parent.gameObject.SetActive(false);
    }
}
