/*
 * Signs the player in to PlayFab with a custom ID, falling back to the device's unique identifier
 * when no ID is given, and reports the outcome through a promise.
 */
using System;
using Firebase.Analytics;
using PlayFab;
using PlayFab.ClientModels;
using RSG;
using UnityEngine;

public static class LoginService
{
    private const string LOGIN_ERROR_MESSAGE = "There's been an error login!";
    private const string FACEBOOK_LOGIN_ERROR_MESSAGE = "There's been an error login with Facebook!";
    private const string LINK_FACEBOOK_ACCOUNT_ERROR_MESSAGE = "There's been an error linking this Facebook account!";

    public static Promise LoginWithCustomID(string customID = null)
    {
        Promise promise = new Promise();

        // CreateAccount makes a first sign-in with a new ID create the account, so first and later
        // launches use the same call.
        LoginWithCustomIDRequest request = new LoginWithCustomIDRequest()
        {
            CreateAccount = true,
            CustomId = string.IsNullOrEmpty(customID) ? SystemInfo.deviceUniqueIdentifier : customID
        };

        // Catches exceptions thrown synchronously by the call itself, before any callback runs.
        try
        {
            PlayFabClientAPI.LoginWithCustomID(request,
                (result) =>
                {
                    promise.Resolve();
                },
                (error) =>
                {
                    // PlayFab's error detail is replaced here with a fixed message.
                    promise.Reject(new Exception(LOGIN_ERROR_MESSAGE));
                }
            );
        }
        catch (Exception e)
        {
            promise.Reject(e);
        }

        return promise;
    }
}
