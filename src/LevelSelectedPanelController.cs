/*
 * Shows a popup for one selected level, placed just above a given position, with the level's
 * collected grims and chest counted against the level totals. Its play button raises a static
 * event carrying the stored level id. Init must run before Show or RectTransformSize, because both
 * use the RectTransform that Init caches.
 */
using DG.Tweening;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectedPanelController : BaseMonoBehaviour
{
    private const string TEXT_SEPARATOR = " / ";

    [SerializeField]
    private Text grimsAmountText = default;
    [SerializeField]
    private Text chestAmountText = default;
    [SerializeField]
    private Button playButton = default;

    private RectTransform rectTransform;

    private LevelData levelData;

    private const int Y_OFFSET = 75;

    public Vector3 RectTransformSize
    {
        get
        {
            return rectTransform.rect.size;
        }
    }

    public delegate void PlayButtonClickEventHandler(LevelID levelID);
    public static event PlayButtonClickEventHandler PlayButtonClickEvent = delegate { };

    public override void Init()
    {
        base.Init();

        rectTransform = GetComponent<RectTransform>();

        playButton.onClick.AddListener(InvokePlayButtonClickEvent);
    }

    public void Show(LevelData levelData, Vector3 position)
    {
        this.levelData = levelData;

        // Raises the panel 75 units above the clicked button, so a button at (200, -800) puts the
        // panel at (200, -725).
        rectTransform.anchoredPosition = position + new Vector3(0, Y_OFFSET);

        // Hide comes before Show so the panel goes through its hidden state even when it is
        // already open for another level.
        Hide();
        Show();
        ShowLevelData();
    }

    private void ShowLevelData()
    {
        // Lists the collected grims against the total, so 3 grims read as "3 / " followed by
        // Config.TotalLevelGrimsAmount.
        grimsAmountText.text = levelData.grims.Count().ToString() + TEXT_SEPARATOR + Config.TotalLevelGrimsAmount;
        chestAmountText.text = (levelData.chest ? 1 : 0).ToString() + TEXT_SEPARATOR + Config.TotalLevelChestsAmount;
    }

    private void InvokePlayButtonClickEvent()
    {
        PlayButtonClickEvent.Invoke(levelData.id);
    }
}
