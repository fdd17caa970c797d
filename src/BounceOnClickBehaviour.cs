using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BounceOnClickBehaviour : MonoBehaviour
{
    private Button button;

    [SerializeField]
    private float animationTime = 0.3f;

    [SerializeField]
    private float animationStrength = 1f;

    private Tween tween;

    private void Awake()
    {
        button = GetComponent<Button>();
        // A click during a shake completes it first, so the new shake starts from the resting scale.
        button.onClick.AddListener(() =>
        {
            tween?.Kill(true);
            tween = transform.DOShakeScale(animationTime, animationStrength);
        });
    }
}
