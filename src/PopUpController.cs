using UnityEngine;
using UnityEngine.UI;

public class PopUpController : BaseMonoBehaviour
{
    [Header("PopUpController")]
    [SerializeField] private Text titleText;
    [SerializeField] private Text messageText;
    [SerializeField] private Text buttonText;
    [SerializeField] private Image thumbImage;
    [SerializeField] private Button closeButton;

    /// <summary>
    /// A new popup replaces the one showing, and its close callback replaces the earlier one.
    /// </summary>
    public void Show(PopUpData popUpData)
    {
        base.Show();

        titleText.text = popUpData.title;
        messageText.text = popUpData.message;
        buttonText.text = popUpData.buttonText;

        // Only a Thumb popup shows the image.
        thumbImage.gameObject.SetActive(popUpData.type == PopUpType.Thumb);
        thumbImage.sprite = popUpData.thumb;

        // The popup hides before the callback runs, so the callback may open another panel.
        closeButton.onClick.RemoveAllListeners();
        closeButton.onClick.AddListener(() =>
        {
            Hide();
            popUpData.onClose?.Invoke();
        });
    }
}
