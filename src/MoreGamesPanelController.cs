using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Promotes the publisher's other titles one at a time: each Show moves on to the next title, and
/// a click opens its store link.
/// </summary>
public class MoreGamesPanelController : PromoTitlePanelController
{
    [Header("MoreGamesPanelController")]
    [SerializeField] private Button titleButton;

    private List<TitleData> titles = new List<TitleData>();
    private int currentIndex = -1;

    public override void Init()
    {
        base.Init();

        titleButton.onClick.AddListener(() => { Application.OpenURL(title.linkURL); });
    }

    public void Init(List<TitleData> titles)
    {
        this.titles = titles;
    }

    /// <summary>
    /// Without titles the panel stays hidden.
    /// </summary>
    public override void Show()
    {
        if (titles.Count == 0)
        {
            return;
        }

        base.Show();

        currentIndex = (currentIndex + 1) % titles.Count;

        ShowTitle(titles[currentIndex]);
    }
}
