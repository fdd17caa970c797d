/*
 * A screen whose single button raises the static TryAgainButtonClickEvent, which starts with an
 * empty handler, so raising it needs no subscribers.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoConnectionScreenController : BaseMonoBehaviour
{
    public delegate void TryAgainButtonClickEventHandler();
    public static event TryAgainButtonClickEventHandler TryAgainButtonClickEvent = () => { };

    [SerializeField]
    private Button tryAgainButton = null;

    public override void Init()
    {
        base.Init();

        tryAgainButton.onClick.AddListener(() => TryAgainButtonClickEvent());
    }
}
