/*
 * Runs a secret box draw from the UI and supplies related backgrounds and dialogs. The first Use
 * refuses a time-limited box whose countdown has ended. Otherwise it starts the loading indicator
 * and loads a capped number of promotion hero portraits, then hands off to the second Use. That
 * overload calls the draw service. On success it loads the gained hero's portrait, stops the
 * indicator and plays the movie chosen by GetMoviePath. On failure it stops the indicator and
 * shows the time-limit dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DataModel;
using Daughters;

public static class SecretBoxUIHelper
{
    public static void Use(ISecretBox secretBox, Action noLongerAvailableCallback)
    {
        // Only boxes with a visible countdown are checked here. An expired one shows the dialog
        // and calls noLongerAvailableCallback instead of drawing, and no indicator is started.
        if (VisibleRemainingTime(secretBox) && (secretBox.RemainingSeconds <= 0)) 
        {
            ShowDialogOutofTimeLimit((_)=>{
                if (noLongerAvailableCallback != null)
                {
                    noLongerAvailableCallback();
                }
            });
            return;
        }

        // The indicator is stopped only inside the second Use, either after the gained hero's
        // portrait loads or in the failure callback.
        UISceneManager.StartIndicator();

        var heroes = secretBox.PromotionHeroes;
        var numHeroes = Model.Instance.D.Constant.SECRET_BOX_ANIMATION_HEROS_DEFAULT_NUM;
        // The portrait count is the configured default capped by the number of promotion heroes.
        // For example, a default of 5 with 3 heroes loads 3.
        if (heroes.Length < numHeroes) numHeroes = heroes.Length;

        var heroTextures = new List<Texture2D>();
        // Loads run in parallel and may finish in any order, so textures are collected in
        // completion order rather than hero order. If numHeroes is 0, the draw is requested at
        // once with no portraits.
        if (numHeroes <= 0)
        {
            Use(secretBox, heroTextures, noLongerAvailableCallback);
            return;
        }
        for(var i=0; i<numHeroes; ++i)
        {
            var hero = heroes[i];
            GetHeroTexture(hero.SpriteName, (type, textureName) =>{
                heroTextures.Add(ResourceManager.Get<Texture2D>(textureName, CategoryEnum.SecretBox));
                // GetHeroTexture may call back synchronously for textures already held, so this
                // count can be reached inside the loop itself. The draw starts only when the last
                // portrait arrives.
                if(heroTextures.Count == numHeroes)
                {
                    Use(secretBox, heroTextures, noLongerAvailableCallback);
                }
            });
        }
    }

    public static void Use(ISecretBox secretBox, IList<Texture2D> heroTextures, Action noLongerAvailableCallback)
    {
        Model.Instance.D.SecretBoxService.SecretBoxUse(
            secretBox,
            (result)=>
            {
                UISceneManager.Instance.ResourcesUI.DirectRefreshLabels();

                GetHeroTexture(result.GainHero.SpriteName, (type, textureName) =>{
                    var gainHeroTex = ResourceManager.Get<Texture2D>(textureName, CategoryEnum.SecretBox);

                    UISceneManager.StopIndicator();
                    UISceneManager.Instance.AddAnimation(
                        GetMoviePath(result),
                        new TransitionFade(),
                        (go) =>
                        {
                            var pos = new Vector3(-100.0f, -100.0f, -100.0f);
                            go.transform.localPosition = pos;

                            var movie = go.GetComponent<SecretBoxMovie>();
                            movie.SetUp(result, gainHeroTex, heroTextures);
                        }
                    );
                });
            },
            () =>
            {
                UISceneManager.StopIndicator();
                ShowDialogOutofTimeLimit((_)=>{
                    if (noLongerAvailableCallback != null)
                    {
                        noLongerAvailableCallback();
                    }
                });
            }
        );
    }

    private static string GetMoviePath(SecretBoxResult result)
    {
        // Normal boxes choose between two movies using the RARE threshold. All other types use the
        // three-tier movies below.
        if (result.SecretBox.Type == SecretBoxType.Normal)
        {
            if (result.GainHero.Rarity >= Model.Instance.D.Constant.SECRET_BOX_RARITY_RARE)
            {
                return "Movies/Dev/SecretBox/Gacha_NoMoney_R";
            }
            return "Movies/Dev/SecretBox/Gacha_NoMoney_N";
        }

        // Thresholds are tested from highest to lowest, so a hero at or above SUPER_RARE never
        // falls through to the Rplus movie.
        if (result.GainHero.Rarity >= Model.Instance.D.Constant.SECRET_BOX_RARITY_SUPER_RARE)
        {
            return "Movies/Dev/SecretBox/Gacha_Money_SR";
        }
        else if (result.GainHero.Rarity >= Model.Instance.D.Constant.SECRET_BOX_RARITY_RARE_PLUS)
        {
            return "Movies/Dev/SecretBox/Gacha_Money_Rplus";
        }
        return "Movies/Dev/SecretBox/Gacha_Money_R";
    }

    private static void GetHeroTexture(string spriteName, Action<Type, string> callback)
    {
        var heroTextureName = string.Format(
            "{0}|{1}",
            DMUtility.HeroSpriteToAssetBundle(spriteName),
            spriteName);

        // When ResourceManager already holds the texture, callback runs immediately with the same
        // type and name an asynchronous load would pass.
        if(!ResourceManager.ReserveIfContains(heroTextureName))
        {
            ResourceManager.AddLoadRequest<Texture2D>(
                heroTextureName,
                PriorityEnum.Asynchronous,
                LifeTimeEnum.Medium,
                callback);
        }
        else
        {
            callback(typeof(Texture2D), heroTextureName);
        }
    }

    public static string GetBackground(ISecretBox secretBox)
    {
        if (secretBox.Type == SecretBoxType.Normal)
        {
            return "ui-background.unity3d|bg-window-gacha";
        }

        // Non-Normal boxes take their background from the first promotion hero's civilization, so
        // they need at least one promotion hero.
        var civilizationId = secretBox.PromotionHeroes[0].CivilizationMId;
        string backgroundBundlePath = DMUtility.CivilizationIdToBackgroundName(civilizationId);
        return DMUtility.AssetBundlePathOf("ui-background.unity3d", backgroundBundlePath);
    }

    public static void ShowDialogShortagePoint()
    {
        UICommonDialog.Show(
            DMUtility.GetDicMappedString("GACHA_ERROR_SHORTAGE_SOCIAL_POINT_DES"),
            UICommonDialog.ButtonStyle.Positive,
            DMUtility.GetDicMappedString("GACHA_ERROR_SHORTAGE_SOCIAL_POINT_OK"),
            null);
    }

    public static void ShowDialogOutofTimeLimit(Action<int> callback)
    {
        UICommonDialog.Show(
			DMUtility.GetDicMappedString("GACHA_ERROR_DIALOG_SALE_EVENT_END_DES"),
            UICommonDialog.ButtonStyle.Positive,
			DMUtility.GetDicMappedString("GACHA_ERROR_DIALOG_SALE_EVENT_END_OK"),
			callback);
    }

    public static bool VisibleRemainingTime(ISecretBox secretBox)
    {
        // Only Special boxes count down. This result drives both the tab timer and the expiry
        // check in Use.
        if (secretBox.Type == SecretBoxType.Special)
        {
            return true;
        }
        return false;
    }
}
