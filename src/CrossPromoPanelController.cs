using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers one of the publisher's titles when the title screen opens; the title changes from one
/// session to the next.
/// </summary>
public class CrossPromoPanelController : BaseMonoBehaviour
{
    [Header("CrossPromoPanelController")]
    [SerializeField] private Text titleText;
    [SerializeField] private RawImage titleImage;
    [SerializeField] private Button playButton;
    [SerializeField] private Button closeButton;

    private CrossPromoPanelData crossPromoPanelData = new CrossPromoPanelData();
    private TitleData title;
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
    /// Shown at most once a session, and not after a purchase in this session. An image not
    /// cached yet is downloaded and cached; offline the title shows without it.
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

        title = crossPromoPanelData.titles[analyticsData.totalSessions % crossPromoPanelData.titles.Count];

        titleText.text = title.displayName;
        titleImage.texture = ResourcesSystem.Instance.GetPromoTitleTextureByID(title.id);

        if (titleImage.texture == null)
        {
            StartCoroutine(DownloadImageRoutine(title));
        }
    }

    private IEnumerator DownloadImageRoutine(TitleData title)
    {
        WWW www = new WWW(title.imageURL);

        yield return www;

        if (www.error == null)
        {
            Texture texture = www.texture;

            ResourcesSystem.Instance.SetPromoTitleTexture(title.id, texture);
            titleImage.texture = texture;
        }
    }
}
