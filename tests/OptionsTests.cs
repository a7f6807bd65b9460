using System;
using System.Linq;
using System.Net;
using DataModel;
using DataModelImplements;
using Mono.Data.Sqlite;
using Xunit;

/// <summary>
/// The options, the SNS share and the help's inquiry (jobs 23, 24 and 25) through the services as the program joins them,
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
    public void TheInquiryTypesAreTheDictionarysInquiryEntriesInOrder()
    {
        var types = Model.Instance.D.InquiryService.GetInquiries();

        Assert.Equal(new[] { "HELP_INQUIRY_TYPE_1", "HELP_INQUIRY_TYPE_2" }, types.Select(t => t.Title));
    }
}
