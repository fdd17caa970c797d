/*
 * Initializes a skip button that, when clicked, raises a static event any code can subscribe to.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LevelStartScreenController : BaseMonoBehaviour
{
    [SerializeField] private Button skipButton;

    public delegate void SkipButtonClickEventHandler();
    public static event SkipButtonClickEventHandler SkipButtonClickEvent = delegate { };

    public override void Init()
    {
        base.Init();

        skipButton.onClick.AddListener(delegate 
        {
            LevelStartScreenController.SkipButtonClickEvent();
        });
    }
}
