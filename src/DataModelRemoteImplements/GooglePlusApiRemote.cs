/*
 * Implements the SNS interface for Google+ with four methods whose bodies are empty. Each returns
 * immediately without invoking the callback it is given.
 */
using UnityEngine;
using System;
using DataModelRemote;

namespace DataModelRemoteImplements
{
// Google+
public class GooglePlusApiRemote : ISnsApiRemote
{
    public GooglePlusApiRemote()
    {
    }
    public void Login(Action<SnsLoginResponse> callback)
    {
    }
    public void GetFriends(Action<string> callback)
    {
    }
    public void Post(byte[] img, string content, Action callback)
    {
    }
    public void Invite(string snsID, Action callback)
    {
    }
}
}
