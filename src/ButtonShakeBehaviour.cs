/*
 * Draws attention to a button with a looping punch-scale animation on its graphic and, by default,
 * disables it once clicked. Init wires the click callback and builds the sequence, so it must run
 * before Show, Play, Stop or Hide, which all use that sequence. Show makes the object visible but
 * leaves the animation rewound and the button disabled; Play starts both.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ButtonShakeBehaviour : BaseMonoBehaviour
{
    public Vector2 scale = new Vector2(0.3f, 0.1f);

    public float time = 1f;

    public float pauseTime = 1f;

    public Ease ease = Ease.InOutBounce;

    public bool disableOnClick = true;

    private Button button;

    private Sequence sequence;

    public void Init(Action onClick)
    {
        base.Init();
        button = GetComponent<Button>();
        button.onClick.AddListener(() =>
        {
            onClick();

            if (disableOnClick)
            {
                Stop();
            }
        });

        InitAnimation();
    }

    public override void Show()
    {
        base.Show();
        Stop();
    }

    public void Play()
    {
        base.Show();
        sequence.Play();
        button.enabled = true;
    }

    public void Stop()
    {
        sequence.Rewind();
        button.enabled = false;
    }

    public override void Hide()
    {
        base.Hide();
        sequence.Rewind();
    }

    private void OnDestroy()
    {
        sequence?.Kill();
    }

    private void InitAnimation()
    {
        sequence?.Kill();
        sequence = DOTween.Sequence();

        sequence
            .Append(
                button.targetGraphic.transform
                .DOPunchScale(scale, time)
                .SetEase(ease)
            );

        sequence.AppendInterval(pauseTime);

        sequence
            .Append(
                button.targetGraphic.transform
                .DOPunchScale(new Vector2(scale.y, scale.x), time)
                .SetEase(ease)
            );

        // -1 loops forever; the sequence is paused by Stop and Hide, and killed when the button is
        // destroyed or built again.
        sequence.SetLoops(-1);
    }
}
