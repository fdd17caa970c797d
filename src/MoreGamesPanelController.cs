using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Promotes the publisher's other titles one at a time: each Show moves on to the next title, and
/// a click opens its store link.
/// </summary>
public class MoreGamesPanelController : BaseMonoBehaviour
{
    [Header("MoreGamesPanelController")]
    [SerializeField] private Button titleButton;
    [SerializeField] private RawImage titleImage;
    [SerializeField] private Text titleText;

    private List<TitleData> titles = new List<TitleData>();
    private int currentIndex = -1;

    public override void Init()
    {
        base.Init();

        titleButton.onClick.AddListener(() => { Application.OpenURL(titles[currentIndex].linkURL); });
    }

    public void Init(List<TitleData> titles)
    {
        this.titles = titles;
    }

    /// <summary>
    /// Without titles the panel stays hidden. An image not cached yet is downloaded and cached;
    /// until then, or when offline, the title shows without it.
    /// </summary>
    public override void Show()
    {
        if (titles.Count == 0)
        {
            return;
        }

        base.Show();

        currentIndex = (currentIndex + 1) % titles.Count;

        TitleData title = titles[currentIndex];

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

            // The panel may have moved on to another title meanwhile.
            if (titles[currentIndex] == title)
            {
                titleImage.texture = texture;
            }
        }
    }
}
