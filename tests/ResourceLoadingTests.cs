using System;
using System.Collections.Generic;
using AtlasManager;
using Daughters;
using UnityEngine;
using Xunit;

/// <summary>
/// The loading that the scenes rest on: textures asked for by a screen arrive over the next frames and go at the
/// change of scene; the shared atlas materials take a category's texture while it is loaded and give it back.
/// </summary>
[Collection("Engine")]
public class ResourceLoadingTests
{
    class AtlasData : IReplacableTextureData
    {
        public Guid ID { get; set; }
        public string MaterialPath { get; set; }
        public string AssetBundleTexturePath { get; set; }
        public IList<CategoryEnum> UsedCategoryList { get; set; }
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
        }
    }

    [Fact]
    public void TextureArrivesOverTheNextFramesAndGoesAtTheChangeOfScene()
    {
        const string path = "Textures/bg-window-test";
        bool loaded = false;
        LoadTextureHelper.Load(path, () => loaded = true);
        Assert.False(loaded);

        Frames(2);
        Assert.True(loaded);
        Assert.NotNull(LoadTextureHelper.Get(path, CategoryEnum.Home));

        // What Game does before it leaves a scene.
        ResourceManager.KillByLifetime(LifeTimeEnum.OnLevelChange);
        Assert.Null(LoadTextureHelper.Get(path, CategoryEnum.Home));
    }

    [Fact]
    public void AtlasMaterialTakesTheCategorysTextureUntilTheCategoryIsUnloaded()
    {
        var data = new AtlasData
        {
            ID = Guid.NewGuid(),
            MaterialPath = "Materials/atlas-test",
            AssetBundleTexturePath = "ui-atlas-test.unity3d|atlas-test",
            UsedCategoryList = new List<CategoryEnum> { CategoryEnum.Shop },
        };
        AtlasManagerConfig.AtlasConfigData.Add(data);
        try
        {
            Material material = Resources.Load<Material>(data.MaterialPath);
            Texture original = material.mainTexture;

            ReplaceAtlasTextureService.Instance.LoadMaterials(CategoryEnum.Shop);
            Frames(2);
            Assert.NotNull(material.mainTexture);
            Assert.NotSame(original, material.mainTexture);

            ReplaceAtlasTextureService.Instance.UnloadMaterials(CategoryEnum.Shop);
            Assert.Same(original, material.mainTexture);
        }
        finally
        {
            AtlasManagerConfig.AtlasConfigData.Remove(data);
        }
    }
}
