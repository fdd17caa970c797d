/*
 * Counts a UI Text up from a starting value to a target in fixed steps, one step per short wait,
 * then punches its scale and invokes an optional callback. Show resets the scale and value and
 * starts the counting coroutine, and Hide stops it, so a counter hidden early neither finishes nor
 * calls back. Init must run before Show, because it fetches the Text that Show and the coroutine
 * write to.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AdditiveValueTextBehaviour : BaseMonoBehaviour
{
    public int currentValue;

    public int additionValue = 50;

    public float waitTime = 0.001f;

    private Text valueText;

    private int endValue;

    private Action onValueChanged;

    public override void Init()
    {
        base.Init();
        valueText = GetComponent<Text>();
    }

    public void Show(int endValue, int initialValue = 0, Action onValueChanged = null)
    {
        base.Show();
        this.endValue = endValue;
        currentValue = initialValue;
        this.onValueChanged = onValueChanged;
        valueText.transform.localScale = Vector3.one;

        StartCoroutine(AdditiveValueRoutine());
    }

    public override void Hide()
    {
        base.Hide();
        StopAllCoroutines();
    }

    private IEnumerator AdditiveValueRoutine()
    {
        // Steps of additionValue stop at endValue: from 0 to 120 by 50 it shows 50, 100, 120. An
        // endValue at or below the start value skips counting and goes straight to the punch.
        while (endValue > currentValue)
        {
            currentValue = Mathf.Min(currentValue + additionValue, endValue);
            // The n0 format adds group separators and no decimals, so 1234 shows as 1,234 under an
            // English culture.
            valueText.text = string.Format("{0:n0}", currentValue);
            yield return new WaitForSeconds(waitTime);
        }

        valueText.transform.DOPunchScale(1.1f * Vector3.one, 1f, 10);

        if (onValueChanged != null)
        {
            onValueChanged();
        }
    }
}
