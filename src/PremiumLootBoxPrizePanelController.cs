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

        // Stops a pending wait, so a panel hidden early never pops up later.
        StopAllCoroutines();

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

        ShowButtons(onClose);
    }

    private void ShowButtons(Action onClose)
    {
        returnButton.onClick.AddListener(() =>
        {
            onClose?.Invoke();
            Hide();
        });

        okButton.onClick.AddListener(() =>
        {
            onClose?.Invoke();
            Hide();
        });
    }
}
