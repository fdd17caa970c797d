using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using RSG;
using UnityEngine;

public static class PublisherDataService
{
    private const string KEY = "PublisherData";

    /// <summary>
    /// Reads the "PublisherData" title data entry as JSON.
    /// </summary>
    public static Promise<PublisherData> GetPublisherData()
    {
        Promise<PublisherData> promise = new Promise<PublisherData>();

        GetTitleDataRequest request = new GetTitleDataRequest()
        {
            Keys = new List<string> { KEY }
        };

        PlayFabClientAPI.GetTitleData(request, (result) =>
        {
            try
            {
                promise.Resolve(JsonUtility.FromJson<PublisherData>(result.Data[KEY]));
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
