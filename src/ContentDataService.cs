using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using RSG;
using UnityEngine;

public static class ContentDataService
{
    private const string KEY = "ContentData";

    /// <summary>
    /// Reads the "ContentData" title data entry as JSON.
    /// </summary>
    public static Promise<ContentData> GetContentData()
    {
        Promise<ContentData> promise = new Promise<ContentData>();

        GetTitleDataRequest request = new GetTitleDataRequest()
        {
            Keys = new List<string> { KEY }
        };

        PlayFabClientAPI.GetTitleData(request, (result) =>
        {
            try
            {
                promise.Resolve(JsonUtility.FromJson<ContentData>(result.Data[KEY]));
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
