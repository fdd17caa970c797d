/*
 * Steps through a list of tutorial panels one at a time, showing only the current one. Show
 * subscribes to the panels' shared completion event and starts at panel 0, and Hide unsubscribes.
 * When the index passes the last panel, the supplied callback runs.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TutorialScreenController : BaseMonoBehaviour
{
    [SerializeField] private List<TutorialPanelController> tutorialPanels;

    private Action onTutorialComplete;
    private int currentPanelIndex;

    public bool IsTutorialComplete => currentPanelIndex >= tutorialPanels.Count;

    public void Show(Action onTutorialComplete)
    {
        base.Show();

        // The event is static, so a Show without a matching Hide adds a second subscription and
        // each completion then advances the index twice.
        TutorialPanelController.TutorialPanelCompleteEvent += OnTutorialPanelCompleteEvent;

        this.onTutorialComplete = onTutorialComplete;
        currentPanelIndex = 0;

        ShowCurrentTutorialPanels();
    }

    public override void Hide()
    {
        base.Hide();

        TutorialPanelController.TutorialPanelCompleteEvent -= OnTutorialPanelCompleteEvent;
    }

    public void OnTutorialPanelCompleteEvent()
    {
        // With three panels, completions move the index to 1, 2 and 3; at 3 the tutorial is done.
        currentPanelIndex++;

        if (IsTutorialComplete)
        {
            // No panels are hidden here; the last panel stays visible until the caller acts.
            onTutorialComplete();
            return;
        }

        ShowCurrentTutorialPanels();
    }

    private void ShowCurrentTutorialPanels()
    {
        // Hiding every panel first ensures that only the current one is active.
        tutorialPanels.ForEach(delegate(TutorialPanelController panel)
        {
            panel.Hide();
        });

        tutorialPanels[currentPanelIndex].Show();
    }
}
