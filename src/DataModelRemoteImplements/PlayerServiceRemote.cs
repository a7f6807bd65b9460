/*
 * Wraps the player profile endpoints under /person/ as G.CallAPI calls. Each method turns its
 * arguments into string parameters, with enums sent as their underlying int values. On reply, a
 * method either calls back with no data or wraps the data in a response type. None of these calls
 * pass useHttpPost, unlike the purchase clients.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Sisters;
using DataModelRemote;
using DataModelImplements;
using MiniJSON;

namespace DataModelRemoteImplements
{
public class PlayerServiceRemote : IPlayerServiceRemote
{
    public PlayerServiceRemote()
    {
    }

    /// <summary>
    /// Sends only the fields that are supplied: a null name or titleMId leaves that key out, so one
    /// can change without the other. If both are null, the parameter dictionary is empty.
    /// </summary>
    public void UpdateProfile(string name,  int? titleMId,  Action callback)
    {
        var parameters = new Dictionary<string, string>();
        if (name != null) {
            parameters.Add("name", name);
        }
        if (titleMId != null) {
            // A nullable int with a value formats as its digits, so 12 is sent as "12".
            parameters.Add("title_m_id", titleMId.ToString());
        }
        G.CallAPI(
            "/person/update_profile",
            parameters,
            (data) => {
                callback();
            });
    }

    public void UpdateRemotePushNotification(bool remotePushOn, string deviceToken, string objectId, Action callback)
    {
        var parameters = new Dictionary<string, string>();
        // The flag is sent as "1" or "0".
        parameters.Add("remote_push_on", remotePushOn ? 1.ToString() : 0.ToString());
        // A null or empty device token or object id is left out rather than sent as an empty
        // string.
        if (!string.IsNullOrEmpty(deviceToken)) {
            parameters.Add("device_token", deviceToken);
        }
        if (!string.IsNullOrEmpty(objectId)) {
            parameters.Add("object_id", objectId);
        }
        G.CallAPI(
            "/person/update_device",
            parameters,
            (data) => {
                callback();
            });
    }

    public void UpdateSns(SnsType snsType, string snsID, string snsToken, Action callback)
    {
        var parameters = new Dictionary<string, string>();
        parameters.Add("sns_type", ((int)snsType).ToString());
        // With no_sns, only sns_type is sent and snsID and snsToken are ignored. Any other type
        // sends both values.
        if (snsType != SnsType.no_sns) {
            parameters.Add("sns_id", snsID);
            parameters.Add("sns_token", snsToken);
        }
        G.CallAPI(
            "/person/update_sns",
            parameters,
            (data) => {
                callback();
            });
    }

    /// <summary>
    /// The progress is sent as the enum's underlying int, so renumbering TutorialProgress changes
    /// what the server receives.
    /// </summary>
    public void UpdateTutorialProgress(TutorialProgress tutorialProgress, Action<PersonUpdateTutorialProgressResponse> callback)
    {
        G.CallAPI(
            "/person/update_tutorial_progress",
            new Dictionary<string, string> {
                {"tutorial_progress", ((int)tutorialProgress).ToString()}
            },
            (data) => {
                callback(new PersonUpdateTutorialProgressResponse(data));
            });
    }

    /// <summary>
    /// The language is likewise sent as the underlying int of LanguageCode.
    /// </summary>
    public void UpdateLanguage(LanguageCode selectedLanguage, Action callback)
    {
        G.CallAPI(
            "/person/update_language",
            new Dictionary<string, string> {
                {"language", ((int)selectedLanguage).ToString()}
            },
            (data) => {
                callback();
            });
    }

    public void UpdateIcon(int heroMId, Action<PersonUpdateIconResponse> callback)
    {
        G.CallAPI(
            "/person/update_icon",
            new Dictionary<string, string> {
                {"icon_hero_m_id", heroMId.ToString()}
            },
            (data) => {
                callback(new PersonUpdateIconResponse(data));
            });
    }

    /// <summary>
    /// This is the only method here that forwards an ErrorCode-keyed errorCallback map.
    /// </summary>
    public void GetProfile(int personID, Action<PersonGetProfileResponse> callback, Dictionary<ErrorCode, Action> errorCallback)
    {
        G.CallAPI(
            "/person/profile",
            new Dictionary<string, string> {
                {"person_id", personID.ToString()}
            },
            (data) => {
                callback(new PersonGetProfileResponse(data));
            },
            errorCallback);
    }

    public void GetProfileBySns(SnsType snsType, string snsID, Action<PersonGetProfileBySnsResponse> callback)
    {
        // Calling ToString on a string returns the same text; a null snsID throws
        // NullReferenceException before any request is made.
        G.CallAPI(
            "/person/profile_by_sns",
            new Dictionary<string, string> {
                {"sns_id", snsID.ToString()},
                {"sns_type", ((int)snsType).ToString()}
            },
            (data) => {
                callback(new PersonGetProfileBySnsResponse(data));
            });
    }

    public void GetPersonsBySnsList(SnsType snsType, List<string> snsIDs, Action<OtherPersonsBySnsListResponse> callback)
    {
        // The id list is sent as one JSON array string under sns_ids, for example ["a","b"].
        G.CallAPI(
            "/person/persons_by_sns_list",
            new Dictionary<string, string> {
                {"sns_type", ((int)snsType).ToString()},
                {"sns_ids", Json.Serialize(snsIDs)}
            },
            (data) => {
                callback(new OtherPersonsBySnsListResponse(data));
            });
    }

}
}
