/*
 * Drives one level button on the selection map. Show stores the level id, turns on exactly one of
 * three status panels and enables the button unless the level is locked. A click raises a static
 * event with the id and the button's local position, which the screen uses to place the detail
 * panel. Init must run first to cache the RectTransform and Button.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionButtonController : BaseMonoBehaviour
{
    [SerializeField]
    private GameObject availablePanel = default;
    [SerializeField]
    private GameObject completePanel = default;
    [SerializeField]
    private GameObject lockedPanel = default;

    private RectTransform rectTransform;
    private Button selectButton;

    private LevelID levelID;

    public delegate void SelectButtonClickEventHandler(LevelID levelID, Vector3 position);
    public static event SelectButtonClickEventHandler SelectButtonClickEvent = delegate { };

    public override void Init()
    {
        rectTransform = GetComponent<RectTransform>();
        selectButton = GetComponent<Button>();
    }

    public void Show(LevelID levelID, LevelStatus status)
    {
        this.levelID = levelID;
                                            
        ShowSelectButton(status);
        ShowImage(status);
    }

    private void ShowImage(LevelStatus status)
    {
        // All three panels are cleared first, so a reused button never shows its old status panel
        // alongside the new one.
        HideImages();
        switch (status)
        {
            case LevelStatus.Locked:
                lockedPanel.SetActive(true);
                break;
            case LevelStatus.Complete:
                completePanel.SetActive(true);
                break;
            // Covers Available and any status other than Locked or Complete.
            default:
                availablePanel.SetActive(true);
                break;
        }
    }

    private void HideImages()
    {
        lockedPanel.SetActive(false);
        availablePanel.SetActive(false);
        completePanel.SetActive(false);
    }

    private void ShowSelectButton(LevelStatus status)
    {
        // Removing the listener before adding it keeps one listener however often Show runs, so
        // each click fires the event once.
        selectButton.onClick.RemoveListener(InvokeSelectButtonClickEvent);
        selectButton.onClick.AddListener(InvokeSelectButtonClickEvent);

        // Disabling only the Button component blocks clicks on locked levels while the locked
        // panel stays visible.
        selectButton.enabled = status == LevelStatus.Locked ? false : true;
    }

    private void InvokeSelectButtonClickEvent()
    {
        SelectButtonClickEvent.Invoke(levelID, rectTransform.localPosition);
    }
}
