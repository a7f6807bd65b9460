/*
 * Implements the SNS interface for Twitter. Login, GetFriends and Invite throw a plain Exception
 * with the message "not supported". Post ignores the image, writes the content to the console, and
 * calls back synchronously.
 */
using UnityEngine;
using System;
using DataModelRemote;

namespace DataModelRemoteImplements
{
// Twitter
public class TwitterApiRemote : ISnsApiRemote
{
    public TwitterApiRemote()
    {
    }

    public void Login(Action<SnsLoginResponse> callback)
    {
        throw new System.Exception("not supported");
    }
    public void GetFriends(Action<string> callback)
    {
        throw new System.Exception("not supported");
    }
    public void Post(byte[] img, string content, Action callback)
    {
        Console.WriteLine("TWITTER POST: " + content);
        callback();
    }
    public void Invite(string snsID, Action callback)
    {
        throw new System.Exception("not supported");
    }
}
}
