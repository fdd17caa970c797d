/*
 * Panel that offers to buy coins: the buy button raises a static event and then closes the panel,
 * while the return button only closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoCoinsPanelController : BaseMonoBehaviour
{
    [SerializeField] private Button buyCoinsButton;
    [SerializeField] private Button returnButton;

    public delegate void BuyCoinsButtonClickEventHandler();
    public static event BuyCoinsButtonClickEventHandler BuyCoinsButtonClickEvent = delegate {};

    public override void Init()
    {
        base.Init();

        buyCoinsButton.onClick.AddListener(() => 
        {
            BuyCoinsButtonClickEvent();
            Hide();
        });

        returnButton.onClick.AddListener(() => 
        { 
            Hide();
        });
    }
}
