/*
 * Provides debug-only helpers for test endpoints. Because of [Conditional("DEBUG")], the compiler
 * drops every call to these methods, including evaluation of their arguments, when DEBUG is not
 * defined. Only Call sends a request; the other methods have empty bodies and return without
 * invoking their callbacks.
 */
using System.Collections.Generic;
using Sisters;
using DataModelImplements;
using System.Diagnostics;
using System;


namespace DataModel
{
public static class TestAPI
{
    [Conditional("DEBUG")]
    public static void Call(
        string name,
        Dictionary<string, string> payload,
        System.Action<Dictionary<string, object>> callback)
    {
        // The name is appended to the test prefix, so the name "x" targets the path /test/x.
        G.CallAPI("/test/" + name, payload, callback);
    }

    [Conditional("DEBUG")]
    public static void CallReward(
        System.Action callback)
    {
    }

    [Conditional("DEBUG")]
    public static void CallPresetList(System.Action<GetPresetListResponse> callback)
    {
    }
    [Conditional("DEBUG")]
    public static void CallSetPreset(
        Dictionary<string, string> person_preset_json,
        System.Action callback)
    {
    }

    [Conditional("DEBUG")]
    public static void GetOldTimePerson(Action<GetOldTimePersonListResponse> callback)
    {
    }

    [Conditional("DEBUG")]
    public static void CallUnlockAllCampaign(int person_id, System.Action callback)
    {
    }

    [Conditional("DEBUG")]
    public static void CallGetVirtualTimer(System.Action<TestGetVirtualTimerResponse> callback)
    {
    }
    [Conditional("DEBUG")]
    public static void CallSetVirtualTimer(int offset, System.Action callback)
    {
    }
}
}
