/*
 * Shows one of two panels for an on/off state and forwards the button's clicks to a callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ToggleButtonController : BaseMonoBehaviour
{
    [SerializeField]
    private GameObject offPanel;

    [SerializeField]
    private GameObject onPanel;

    [SerializeField]
    private Button button;

    public override void Init()
    {
        button = GetComponent<Button>();
    }

    public void Init(Action onClick)
    {
        button.onClick.AddListener(() => onClick());
    }

    public void Show(bool isActive, Action onClick)
    {
        // Clearing first makes each Show call replace the handler rather than add another, unlike
        // Init(Action), which only adds.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() => onClick());
        Show(isActive);
    }

    public void Show(bool isActive)
    {
        onPanel.SetActive(isActive);
        offPanel.SetActive(!isActive);
    }
}
