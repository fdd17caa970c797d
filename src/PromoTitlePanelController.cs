using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one of the publisher's titles: its name, and its image from the cache or, when not
/// cached yet, downloaded and cached; until then, or when offline, the title shows without it.
/// </summary>
public class PromoTitlePanelController : BaseMonoBehaviour
{
    [Header("PromoTitlePanelController")]
    [SerializeField] private Text titleText;
    [SerializeField] private RawImage titleImage;

    protected TitleData title;

    protected void ShowTitle(TitleData title)
    {
        this.title = title;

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
            if (this.title == title)
            {
                titleImage.texture = texture;
            }
        }
    }
}
