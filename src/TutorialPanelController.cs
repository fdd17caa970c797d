/*
 * One tutorial step that counts as complete once every continue button in its list reports
 * pressed. While it is active and complete, Update raises a static completion event every frame.
 * Show hides the continue panel for initTime seconds before revealing it.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TutorialPanelController : BaseMonoBehaviour
{
    [SerializeField] private GameObject continuePanel;
    [SerializeField] private float initTime = 0.25f;
    [SerializeField] private List<ButtonController> continueButtons;
    
    public delegate void TutorialPanelCompleteEventHandler();
    public static event TutorialPanelCompleteEventHandler TutorialPanelCompleteEvent = delegate { };

    /// <summary>
    /// True when no button is unpressed, which also makes an empty list complete at once.
    /// </summary>
    public bool IsTutorialPanelComplete => !continueButtons.Any(delegate(ButtonController button)
    {
        return !button.isPressed;
    });

    private void Update()
    {
        if (IsTutorialPanelComplete)
        {
            TutorialPanelCompleteEvent();
        }
    }

    public override void Show()
    {
        base.Show();
        
        StartCoroutine(ContinuePanelRoutine());
    }

    private IEnumerator ContinuePanelRoutine()
    {
        continuePanel.SetActive(false);

        // initTime defaults to 0.25 seconds and can be set per panel in the inspector.
        yield return new WaitForSeconds(initTime);

        continuePanel.SetActive(true);
    }
}
