/*
 * Shows a loading screen with a random tip from the supplied content and a skip button that stays
 * hidden until the caller reveals it. Init must run before Show, because the tip lookup reads the
 * stored contentData. Tips are tracked by id so that each one is shown once before any repeats.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class LevelLoadScreenController : BaseMonoBehaviour
{
    [SerializeField] private Text tipTitleText;
    [SerializeField] private Text tipBodyText;
    [SerializeField] private Image tipImage;
    [SerializeField] private Button skipButton;

    private List<string> shownTips = new List<string>();
    private ContentData contentData;

    public delegate void SkipButtonClickEventHandler();
    /// <summary>
    /// Static and pre-filled with an empty delegate, so the click handler can invoke it with no
    /// subscribers and without a null check.
    /// </summary>
    public static event SkipButtonClickEventHandler SkipButtonClickEvent = delegate { };

    public void Init(ContentData contentData)
    {
        base.Init();

        skipButton.onClick.AddListener(delegate 
        {
            LevelLoadScreenController.SkipButtonClickEvent();
        });

        this.contentData = contentData;
    }

    public override void Show()
    {
        base.Show();

        ShowTip();
        // Each Show starts with the skip button hidden; other code calls ShowSkipButton when
        // skipping should be allowed.
        HideSkipButton();
    }

    public void ShowSkipButton()
    {
        skipButton.gameObject.SetActive(true);
    }

    public void HideSkipButton()
    {
        skipButton.gameObject.SetActive(false);
    }

    private void ShowTip()
    {
        Post post = contentData.tips[GetRandomTipIndex()];

        tipTitleText.text = post.title;
        tipBodyText.text = post.body;
        tipImage.sprite = ResourcesSystem.Instance.GetThumbByID(post.thumbID);
    }

    private int GetRandomTipIndex()
    {
        // Once every tip has been shown, the history resets and a new cycle starts.
        if (shownTips.Count >= contentData.tips.Count)
        {
            shownTips.Clear();
        }

        // Starts at a random index, then steps forward with wrap-around to the next unseen tip.
        // With three tips and A and B already shown, a start at 0 goes A, then B, then settles on
        // C.
        int tipIndex = Random.Range(0, contentData.tips.Count);

        while (shownTips.Contains(contentData.tips[tipIndex].id))
        {
            tipIndex = (tipIndex + 1) % contentData.tips.Count;
        }

        shownTips.Add(contentData.tips[tipIndex].id);
        return tipIndex;
    }
}
