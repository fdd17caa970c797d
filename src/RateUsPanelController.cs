using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks the player to rate the game in the store, or to mail the publisher instead, and keeps
/// the answer and the time of the last reminder in the player's analytics data.
/// </summary>
public class RateUsPanelController : BaseMonoBehaviour
{
    [Header("RateUsPanelController")]
    [SerializeField] private Button rateButton;
    [SerializeField] private Button mailButton;
    [SerializeField] private Button laterButton;

    private PublisherData publisherData;
    private PlayerData playerData;

    /// <summary>
    /// Due on a rate-us session (every third one) until the player has rated or mailed, once per
    /// session.
    /// </summary>
    public bool HasEventPrompt
    {
        get
        {
            AnalyticsData analyticsData = playerData.analyticsData;

            return analyticsData.IsRateUsPlay
                && !analyticsData.hasMailedUs
                && analyticsData.lastRateUsReminderTotalSessions != analyticsData.totalSessions;
        }
    }

    public override void Init()
    {
        base.Init();

        rateButton.onClick.AddListener(() =>
        {
            playerData.analyticsData.hasRatedUs = true;
            Application.OpenURL(publisherData.storeURL);
            Hide();
        });

        mailButton.onClick.AddListener(() =>
        {
            playerData.analyticsData.hasMailedUs = true;
            Application.OpenURL(publisherData.mailUsURL);
            Hide();
        });

        laterButton.onClick.AddListener(Hide);
    }

    public void Init(PublisherData publisherData, PlayerData playerData)
    {
        this.publisherData = publisherData;
        this.playerData = playerData;
    }

    /// <summary>
    /// A player who has rated is not asked again; any other showing counts as a reminder.
    /// </summary>
    public override void Show()
    {
        if (playerData.analyticsData.hasRatedUs)
        {
            return;
        }

        base.Show();

        playerData.analyticsData.lastRateUsReminderDate = DateTime.Now.ToString();
        playerData.analyticsData.lastRateUsReminderTotalSessions = playerData.analyticsData.totalSessions;
    }

    /// <summary>
    /// Every button closes the panel, so the answer and the reminder are saved here.
    /// </summary>
    public override void Hide()
    {
        base.Hide();

        PlayerDataService.SetPlayerData(playerData);
    }
}
