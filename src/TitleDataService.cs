/*
 * Fetches one title data value from PlayFab and parses its JSON into T, returning the promise at
 * once; it resolves with the parsed value later, or rejects when the request fails or the value
 * cannot be read.
 */
using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using RSG;
using UnityEngine;

public static class TitleDataService
{
    /// <summary>
    /// Reads one title data entry as JSON.
    /// </summary>
    public static Promise<T> GetTitleData<T>(string key)
    {
        Promise<T> promise = new Promise<T>();

        GetTitleDataRequest request = new GetTitleDataRequest()
        {
            Keys = new List<string> { key }
        };

        PlayFabClientAPI.GetTitleData(request, (result) =>
        {
            try
            {
                // A key absent from the result throws here too, so it also rejects.
                promise.Resolve(JsonUtility.FromJson<T>(result.Data[key]));
            }
            catch (Exception e)
            {
                promise.Reject(e);
            }
        },
        (error) =>
        {
            promise.Reject(new Exception(error.ErrorMessage));
        });

        return promise;
    }
}
