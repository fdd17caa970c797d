/*
 * Shows one fillable panel per life and an extra-life button. The panel pool grows by cloning the
 * first panel when the maximum exceeds the panels already present. Show must be called with a Stat
 * before Update does anything; after that, the fills and the button are refreshed every frame from
 * the live values.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class LivesPanelController : BaseMonoBehaviour
{
    [SerializeField] private Button extraLifeButton;
    [SerializeField] private List<GameObject> lifePanels;
    [SerializeField] private List<Image> lifePanelsImages;

    private Stat lives;

    public delegate void ExtraLifeButtonClickEventHandler();
    public static event ExtraLifeButtonClickEventHandler ExtraLifeButtonClickEvent = delegate { };
    
    private void Update()
    {
        if (lives == null)
        {
            return;
        }

        // Refreshes every frame, so changes to lives show without any explicit call.
        ShowLivesPanels();
        ShowExtraLifeButton();
    }

    public override void Init()
    {
        base.Init();

        extraLifeButton.onClick.AddListener(delegate
        {
            LivesPanelController.ExtraLifeButtonClickEvent();
        });
    }

    public void Show(Stat lives)
    {
        base.Show();

        this.lives = lives;
        InstantiateLivesPanels();
    }

    private void ShowLivesPanels()
    {
        for (var i = 0; i < lives.maxValue; i++)
        {
            // Slots below the current value are full and the rest are empty. With value 2 and
            // maxValue 3, slots 0 and 1 fill and slot 2 empties.
            lifePanelsImages[i].fillAmount = i < lives.value ? 1: 0;
        }
    }

    public void ShowExtraLifeButton()
    {
        // Uses exact equality, so the button appears only when exactly one life remains.
        extraLifeButton.gameObject.SetActive(lives.value == 1f);
    }

    /// <summary>
    /// Hides every panel, then turns on one slot per max life, reusing existing panels before
    /// cloning new ones. With 3 panels and maxValue 5, three are reactivated and two clones are
    /// added, which keeps both lists at least maxValue long for ShowLivesPanels.
    /// </summary>
    private void InstantiateLivesPanels()
    {
        DisableLivesPanels();

        for (var i = 0; i < lives.maxValue; i++)
        {
            if (i < lifePanelsImages.Count)
            {
                lifePanels[i].SetActive(true);
                lifePanelsImages[i].fillAmount = 1f;
                
                continue;
            }

            // Slot 0 was reactivated earlier in this loop, so the template is active when cloned.
            GameObject newLivePanel = Instantiate(lifePanels[0], transform);
            lifePanels.Add (newLivePanel);
            // Takes the second Image found in the clone's hierarchy as its fill image, matching
            // what is stored for existing panels.
            lifePanelsImages.Add(newLivePanel.GetComponentsInChildren<Image>()[1]);
        }
    }

    private void DisableLivesPanels()
    {
        lifePanels.ForEach(delegate(GameObject panel)
        {
            panel.SetActive(false);
        });
    }
}
