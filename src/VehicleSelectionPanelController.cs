/*
 * Panel with a single select button whose click, once Init has run, raises a static event for
 * other code to handle.
 */
using UnityEngine;
using UnityEngine.UI;

public class VehicleSelectionPanelController : BaseMonoBehaviour
{
    [SerializeField] Button selectButton;

    public delegate void SelectButtonClickEventHandler();
    public static event SelectButtonClickEventHandler SelectButtonClickEvent = delegate {};

    public override void Init()
    {
        base.Init();

        selectButton.onClick.AddListener(() => { SelectButtonClickEvent(); });
    }
}
