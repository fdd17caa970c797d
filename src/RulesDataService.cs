using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using RSG;
using UnityEngine;

public static class RulesDataService
{
    private const string KEY = "RulesData";

    /// <summary>
    /// Reads the "RulesData" title data entry as JSON.
    /// </summary>
    public static Promise<RulesData> GetRulesData()
    {
        Promise<RulesData> promise = new Promise<RulesData>();

        GetTitleDataRequest request = new GetTitleDataRequest()
        {
            Keys = new List<string> { KEY }
        };

        PlayFabClientAPI.GetTitleData(request, (result) =>
        {
            try
            {
                promise.Resolve(JsonUtility.FromJson<RulesData>(result.Data[KEY]));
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
