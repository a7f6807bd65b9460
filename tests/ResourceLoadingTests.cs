using Daughters;
using Xunit;

/// <summary>
/// The loading that the scenes rest on: textures asked for by a screen arrive over the next frames and go at the
/// change of scene.
/// </summary>
[Collection("Engine")]
public class ResourceLoadingTests
{
    [Fact]
    public void TextureArrivesOverTheNextFramesAndGoesAtTheChangeOfScene()
    {
        const string path = "Textures/bg-window-test";
        bool loaded = false;
        LoadTextureHelper.Load(path, () => loaded = true);
        Assert.False(loaded);

        TestHost.RunFrames(() => loaded);
        Assert.NotNull(LoadTextureHelper.Get(path, CategoryEnum.Home));

        // What Game does before it leaves a scene.
        ResourceManager.KillByLifetime(LifeTimeEnum.OnLevelChange);
        Assert.Null(LoadTextureHelper.Get(path, CategoryEnum.Home));
    }
}
