/*
 * Animates a loading indicator by swapping a RawImage's texture through loaderIcons on a
 * coroutine, one step every animationFrameRate seconds, for as long as the object stays active in
 * the hierarchy. Show starts the loop and resets the position only when the object was inactive;
 * Hide stops it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoaderController : BaseMonoBehaviour
{
    [SerializeField] private List<Texture> loaderIcons;
    [SerializeField] private RawImage loaderImage;

    private int currentIndex;

    [Header("LoaderPanelController")]
    [SerializeField] private float animationFrameRate = 0.1f;

    public override void Show()
    {
        if (!this.isActiveAndEnabled)
        {
            base.Show();

            currentIndex = 0;
        }

        StartCoroutine(AnimationRoutine());
    }

    public override void Hide()
    {
        base.Hide();

        StopAllCoroutines();
    }

    private IEnumerator AnimationRoutine()
    {
        while (gameObject.activeInHierarchy)
        {
            ShowNextImage();

            yield return new WaitForSeconds(animationFrameRate);
        }
    }

    private void ShowNextImage()
    {
        // Wraps to the start after the last icon: with three icons the index runs 0→1→2→0, so the
        // first frame after a reset shows icon 1.
        currentIndex = currentIndex < loaderIcons.Count - 1 ? currentIndex + 1 : 0;

        loaderImage.texture = loaderIcons[currentIndex];
    }
}
