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

    private void Awake()
    {
        button = GetComponent<Button>();
        // Every click starts a new shake, even while an earlier one is still running.
        button.onClick.AddListener(() => transform.DOShakeScale(animationTime, animationStrength));
    }
}
