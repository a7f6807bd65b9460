using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using DataModel;
using DataModelImplements;
using Mono.Data.Sqlite;
using UnityEngine;
using Xunit;

/// <summary>
/// The options, the SNS share and the help's inquiry through the services as the program joins them,
/// with the player logged in and each call answered on loopback port 5000.
/// </summary>
public class OptionsTests : IDisposable
{
    readonly SqliteConnection conn = ServicesTests.LoadMasterData();
    readonly HttpListener listener = TestHost.Listen();

    public OptionsTests()
    {
        // The dictionary's mapping is read before the rest, as LoadDB reads it.
        SqliteMasterLoader.Preload(conn, Sisters.LanguageCode.en);
        TestHost.LogIn(listener, ServicesTests.Login);
    }

    public void Dispose()
    {
        listener.Close();
        conn.Dispose();
    }

    [Fact]
    public void ThePushSettingIsSavedWithTheDevice()
    {
        bool done = false;
        var got = TestHost.Answer(listener, "/person/update_device", "{\"error_code\": 0}",
            () => Model.Instance.D.OptionService.SetRemotePushNotification(true, null, null, () => done = true), () => done);

        Assert.Equal("/person/update_device", got.Path);
        Assert.Equal("1", got.Form["remote_push_on"]);
        Assert.True(Model.Instance.D.PlayerService.RemotePushOn);
    }

    [Fact]
    public void ACapturedMomentAsksThePlayerToPostItAndAFacebookPostBindsThePlayer()
    {
        ISnsPostService sns = Model.Instance.D.SnsPostService;
        // The last age is a moment the service captures one time in two (SNS_SHARE_AGE_MAX_RATE): it is offered until it is.
        for (int i = 0; i < 64 && !sns.ShouldCaptureMaxAge(); i++)
        {
        }
        var capture = SNSScreenCapture.CaptureScreen(null);
        while (capture.MoveNext())
        {
        }

        var asked = G.playerCivilization.GetEvents().OfType<SnsEvent>().Single();
        Assert.Equal("SNS_SHARE_DEFAULT_WORD_4", asked.Text);
        Assert.Equal(SNSScreenCapture.ReadImage(), asked.Picture);
        G.playerCivilization.Save(asked);
        Assert.False(sns.ShouldPromptPosting);

        bool posted = false;
        var got = TestHost.Answer(listener, "/person/update_sns", "{\"error_code\": 0}", () => sns.PostContent(PostSnsType.facebook, asked.Picture, () => posted = true), () => posted);
        Assert.Equal("/person/update_sns", got.Path);
        Assert.Equal(((int)Sisters.SnsType.facebook).ToString(), got.Form["sns_type"]);
        Assert.Equal(Sisters.SnsType.facebook, Model.Instance.D.PlayerService.SnsType);
        SNSScreenCapture.DeleteImageFileIfAny();
    }

    [Fact]
    public void AnInquiryFromTheHelpMenuMailsTheTypePickedAndTheTextTyped()
    {
        // The screens' prefabs carry their controllers; they open over a root screen, as over Home.
        var prefabs = new Dictionary<string, Type> { { "CommonDialog", typeof(UICommonDialog) }, { "HelpMenu", typeof(HelpMenuScreen) },
            { "Inquiry", typeof(InquiryScreen) }, { "InquirySelectDialog", typeof(InquirySelectDialog) } };
        Type prefab;
        Resources.PrefabComponents = path => prefabs.TryGetValue(path.Substring(path.LastIndexOf('/') + 1), out prefab) ? new[] { prefab } : null;
        UISceneManager.Destroy();
        var root = new GameObject("Root").AddComponent<SceneSimple>();
        var log = new List<string>();
        InquiryCell type;
        try
        {
            HelpMenuScreen.Show();
            Open<HelpMenuScreen>().OnInquiryClick();
            Open<UICommonDialog>().OnButton1Click();
            var dialog = Open<InquirySelectDialog>();
            type = dialog.GetComponentsInChildren<InquiryCell>().Last();
            type.OnClick();
            dialog.OnOkButtonClick();
            var form = Open<InquiryScreen>();
            form.GetComponentInChildren<UIInputAOE>().value = "The shop";
            form.OnInputCheck();
            Application.RegisterLogCallback((condition, stack, logType) => log.Add(condition));
            form.OnSendMailButton();
        }
        finally
        {
            Application.RegisterLogCallback(null);
            UnityEngine.Object.Destroy(root.gameObject);
            UISceneManager.Destroy();
            Resources.PrefabComponents = null;
        }

        Assert.StartsWith("OpenURL: mailto:", log.Single());
        Assert.Contains("?subject=" + Uri.EscapeDataString(type.Title) + "&body=The%20shop%0A", log.Single());
    }

    /// <summary>The screen of the type, once it is on top and idle.</summary>
    static T Open<T>() where T : UISceneNode
    {
        TestHost.RunFrames(() => UISceneManager.Instance.Current is T && UISceneManager.Instance.State == UISceneManager.StateEnum.Idle);
        return (T)UISceneManager.Instance.Current;
    }
}
