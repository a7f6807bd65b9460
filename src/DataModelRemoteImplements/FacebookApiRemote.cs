/*
 * Implements the SNS interface for Facebook without making any network requests. Login reports
 * success using the player's ID as the SNS id together with a fixed token string. Post and Invite
 * only write to the console before calling back. GetFriends checks only that the player's SnsType
 * is facebook and throws otherwise.
 */
using UnityEngine;
using System;
using DataModelRemote;
using DataModelImplements;
using Sisters;

namespace DataModelRemoteImplements
{
// Facebook
public class FacebookApiRemote : ISnsApiRemote
{
    public FacebookApiRemote()
    {
    }

    public void Login(Action<SnsLoginResponse> callback)
    {
        // Completes synchronously, so the callback runs before Login returns.
        callback(new SnsLoginResponse(
                true,
                G.playerService.ID.ToString(),
                "321"));
    }

    public void GetFriends(Action<string> callback)
    {
        if (G.playerService.SnsType != SnsType.facebook) {
            throw new System.Exception("no bound facebook with this user");
        }
    }
    public void Post(byte[] img, string content, Action callback)
    {
        Console.WriteLine("FACEBOOK POST: " + content);
        callback();
    }
    public void Invite(string snsID, Action callback)
    {
        Console.WriteLine("FACEBOOK INVITE: " + snsID);
        callback();
    }
}
}
