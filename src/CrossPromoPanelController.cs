using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers one of the publisher's titles when the title screen opens; the title changes from one
/// session to the next.
/// </summary>
public class CrossPromoPanelController : PromoTitlePanelController
{
    [Header("CrossPromoPanelController")]
    [SerializeField] private Button playButton;
    [SerializeField] private Button closeButton;

    private CrossPromoPanelData crossPromoPanelData = new CrossPromoPanelData();
    private int shownAtTotalSessions = -1;

    public override void Init()
    {
        base.Init();

        playButton.onClick.AddListener(() =>
        {
            Application.OpenURL(title.linkURL);
            Hide();
        });

        closeButton.onClick.AddListener(Hide);
    }

    public void Init(CrossPromoPanelData crossPromoPanelData)
    {
        this.crossPromoPanelData = crossPromoPanelData;
    }

    /// <summary>
    /// Shown at most once a session, and not after a purchase in this session.
    /// </summary>
    public void Show(AnalyticsData analyticsData, Session session)
    {
        if (crossPromoPanelData.titles.Count == 0
            || session.hasMadePurchase
            || shownAtTotalSessions == analyticsData.totalSessions)
        {
            return;
        }

        shownAtTotalSessions = analyticsData.totalSessions;

        base.Show();

        ShowTitle(crossPromoPanelData.titles[analyticsData.totalSessions % crossPromoPanelData.titles.Count]);
    }
}
