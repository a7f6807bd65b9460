/*
 * Holds the choices made before an account exists, name and civilization, directly in PlayerPrefs,
 * checking names through the text service. It builds the civilization and starting-hero lists from
 * master data. CreateAccount passes the stored name and civilization, with the device language, to
 * Model.CreateAccount.
 */
using System;
using System.Collections.Generic;
using DataModelImplements;
using Sisters;
using UnityEngine;

public class PreDataModel : DataModel.IPreDataModel
{
    public CivilizationType CivilizationType
    {
        // Reads PlayerPrefs on each access; with nothing stored, GetInt gives 0, which is cast to
        // CivilizationType.
        get { return (CivilizationType)PlayerPrefs.GetInt(PrefKey.PREDM_CIVILIZATION); }
        private set
        {
            PlayerPrefs.SetInt(PrefKey.PREDM_CIVILIZATION, (int)value);
            PlayerPrefs.Save();
        }
    }
    public string Name
    {
        get { return PlayerPrefs.GetString(PrefKey.PREDM_NAME); }
        private set
        {
            PlayerPrefs.SetString(PrefKey.PREDM_NAME, value);
            PlayerPrefs.Save();
        }
    }

    public void SetName(string name)
    {
        var service = G.textService;
        var nameCheck = service.GetNamingStatus(name);
        // Any status other than AVAILABLE throws with the check result's text, so Name only ever
        // holds a name that passed the check.
        if (nameCheck.Status != DataModel.TextStatus.AVAILABLE)
        {
            throw new System.Exception(nameCheck.ToString());
        }
        Name = name;
    }

    public System.Collections.Generic.IList<DataModel.ICivilization> GetInitCivilizationList(bool getAll)
    {
        var masterObjList = G.technologyMRepos.GetCivilizationMaster();
        var preCivilizationDataList = new List<DataModel.ICivilization>();
        foreach (var master in masterObjList)
        {
            preCivilizationDataList.Add(new PreCivilizationData((CivilizationType)master.civilization_m_id));
        }
        // id昇順にする
        preCivilizationDataList.Sort((x, y) => x.CivilizationID.CompareTo(y.CivilizationID));
        return preCivilizationDataList;
    }

    public void SelectCivilization(CivilizationType type)
    {
        CivilizationType = type;
    }

    public IList<DataModel.IHero> HeroList
    {
        get
        {
            var unitMRepos = G.unitMRepos;
            // Rebuilt on each read from the currently stored civilization, so a new selection
            // shows on the next read.
            var heroes = unitMRepos.GetInitialHeroesMaster(CivilizationType);
            var heroList = new List<DataModel.IHero>();
            foreach (var hero in heroes)
            {
                heroList.Add(new Hero(hero.hero_m_id, 0, null, null));
            }
            return heroList;
        }
    }

    public void CreateAccount(System.Action callback)
    {
        var p = Model.Instance;
        // The platform's linked social data is read at call time and handed on with the account
        // request.
        var dataLink = SocialServiceManager.PlatformGameService.LinkedData;
        p.CreateAccount(Name, CivilizationType, DeviceInfo.Instance.LanguageCode, dataLink, callback);
    }
}
