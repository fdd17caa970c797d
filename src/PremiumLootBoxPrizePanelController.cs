using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PremiumLootBoxPrizePanelController : BaseMonoBehaviour
{
    [SerializeField] private GameObject prizePanel;
    [SerializeField] private Button returnButton;
    [SerializeField] private Text prizeDisplayNameText;
    [SerializeField] private Text prizeDescriptionText;
    [SerializeField] private Image prizeImage;
    [SerializeField] private Button okButton;

    private CatalogPrize prize;
    private Action onClose;

    public void Show(Action onClose)
    {
        base.Show();

        // Stays hidden until a prize has been set.
        prizePanel.SetActive(false);

        this.onClose = onClose;

        StartCoroutine(ShowPrizeRoutine());
    }

    public override void Hide()
    {
        base.Hide();

        // Stops a pending wait, so a panel hidden early never pops up later, and drops the shown
        // prize, so the next showing waits for its own.
        StopAllCoroutines();
        prize = null;

        prizePanel.SetActive(false);
    }

    public void SetPrize(CatalogPrize prize)
    {
        this.prize = prize;
    }

    private IEnumerator ShowPrizeRoutine()
    {
        // Polls every 0.1 s, so SetPrize may be called before or after Show.
        while (prize == null)
        {
            yield return new WaitForSeconds(0.1f);
        }

        prizePanel.SetActive(true);

        prizeDisplayNameText.text = prize.displayName;
        prizeDescriptionText.text = prize.description;
        prizeImage.sprite = ResourcesSystem.Instance.GetPrizeThumbByID(prize.id);

        ShowButtons();
    }

    private void ShowButtons()
    {
        // Removing first keeps repeated showings from stacking click handlers.
        returnButton.onClick.RemoveListener(Close);
        returnButton.onClick.AddListener(Close);

        okButton.onClick.RemoveListener(Close);
        okButton.onClick.AddListener(Close);
    }

    private void Close()
    {
        onClose?.Invoke();
        Hide();
    }
}
