/*
 * Loads and saves the player's PlayFab user data and maps it to and from a PlayerData object. Each
 * field is stored under its own PlayerData key: the two booleans as their ToString text, and the
 * three nested objects as JsonUtility JSON. PlayerDataFromPlayFabPlayerData reverses that mapping,
 * and PlayerService reuses it for the combined player payload.
 */
using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using RSG;
using UnityEngine;

public static class PlayerDataService
{
    private const string GET_PLAYER_DATA_ERROR_MESSAGE = "There's been and error getting player's data!";
    private const string SET_PLAYER_DATA_ERROR_MESSAGE = "There's been and error setting player's data!";

    public static Promise<PlayerData> GetPlayerData()
    {
        Promise<PlayerData> promise = new Promise<PlayerData>();

        GetUserDataRequest request = new GetUserDataRequest();
        PlayFabClientAPI.GetUserData(request, (result) =>
        {
            // A player with no stored keys, such as one who has never saved, gets a rejection
            // instead of a default PlayerData.
            if (result != null && result.Data.Count > 0)
            {
                PlayerData playerData = PlayerDataFromPlayFabPlayerData(result.Data);
                promise.Resolve(playerData);
            }
            else
            {
                promise.Reject(new Exception(GET_PLAYER_DATA_ERROR_MESSAGE));
            }
        },
        (error) =>
        {
            promise.Reject(new Exception(error.ErrorMessage));
        });

        return promise;
    }

    public static Promise SetPlayerData(PlayerData playerData)
    {
        Promise promise = new Promise();

        // Every save sends all five keys built by PlayerDataToPlayFabPlayerData.
        UpdateUserDataRequest request = new UpdateUserDataRequest()
        {
            Data = PlayerDataToPlayFabPlayerData(playerData)
        };

        PlayFabClientAPI.UpdateUserData(request, (result) =>
        {
            if (result != null)
            {
                promise.Resolve();
            }
            else
            {
                promise.Reject(new Exception(SET_PLAYER_DATA_ERROR_MESSAGE));
            }
        },
        (error) =>
        {
            promise.Reject(new Exception(error.ErrorMessage));
        });

        return promise;
    }

    public static Dictionary<string, string> PlayerDataToPlayFabPlayerData(PlayerData playerData)
    {
        Dictionary<string, string> data = new Dictionary<string, string>();

        // Booleans are stored as "True" or "False", which Convert.ToBoolean reads back when
        // loading.
        data.Add(PlayerData.HAS_ACCEPTED_PRIVACY, playerData.hasAcceptedPrivacy.ToString());
        data.Add(PlayerData.NO_ADS_KEY, playerData.noAds.ToString());
        data.Add(PlayerData.ANALYTICS_DATA_KEY, JsonUtility.ToJson(playerData.analyticsData));
        data.Add(PlayerData.SETTINGS_DATA_KEY, JsonUtility.ToJson(playerData.settingsData));
        data.Add(PlayerData.PROGRESSION_DATA_KEY, JsonUtility.ToJson(playerData.progressionData));

        return data;
    }

    public static PlayerData PlayerDataFromPlayFabPlayerData(Dictionary<string, UserDataRecord> resultData)
    {
        PlayerData playerData = new PlayerData();

        // Each key is optional, and a missing key leaves that field as the new PlayerData set it.
        // A stored value that is not a boolean string makes Convert.ToBoolean throw
        // FormatException.
        UserDataRecord hasAcceptedPrivacy;
        resultData.TryGetValue(PlayerData.HAS_ACCEPTED_PRIVACY, out hasAcceptedPrivacy);
        if (hasAcceptedPrivacy != null)
        {
            playerData.hasAcceptedPrivacy = Convert.ToBoolean(hasAcceptedPrivacy.Value.ToString());
        }

        UserDataRecord noAds;
        resultData.TryGetValue(PlayerData.NO_ADS_KEY, out noAds);
        if (noAds != null)
        {
            playerData.noAds = Convert.ToBoolean(noAds.Value.ToString());
        }

        UserDataRecord analyticsData;
        resultData.TryGetValue(PlayerData.ANALYTICS_DATA_KEY, out analyticsData);
        if (analyticsData != null)
        {
            // The stored JSON string is deserialized by JsonUtility into a new AnalyticsData
            // object; settings and progression are read back the same way below.
            playerData.analyticsData = JsonUtility.FromJson<AnalyticsData>(analyticsData.Value);
        }

        UserDataRecord settingsData;
        resultData.TryGetValue(PlayerData.SETTINGS_DATA_KEY, out settingsData);
        if (settingsData != null)
        {
            playerData.settingsData = JsonUtility.FromJson<SettingsData>(settingsData.Value);
        }

        UserDataRecord progressionData;
        resultData.TryGetValue(PlayerData.PROGRESSION_DATA_KEY, out progressionData);
        if (progressionData != null)
        {
            playerData.progressionData = JsonUtility.FromJson<ProgressionData>(progressionData.Value);
        }

        return playerData;
    }
}
