/*
 * Pops a panel open by tweening its scale from zero to one each time it is enabled, and tweens it
 * back to zero when it is disabled or first wakes.
 */
using DG.Tweening;
using UnityEngine;

public class ScalePanelBehaviour : BaseMonoBehaviour
{
    [Header("ScalePanelController")]
    [SerializeField]
    private float time = 0.3f;

    [SerializeField]
    private Ease ease = Ease.InQuart;

    private void Awake()
    {
        transform.DOScale(Vector3.zero, time).SetEase(ease);
    }

    private void OnEnable()
    {
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, time).SetEase(ease);
    }

    private void OnDisable()
    {
        transform.DOScale(Vector3.zero, time).SetEase(ease);
    }
}
