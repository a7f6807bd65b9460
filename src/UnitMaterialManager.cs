using System.Collections.Generic;
using Sisters;
using UnityEngine;

/// <summary>
/// Makes the unit models of a battle and shares their materials: one material for each team colour and
/// texture, made the first time it is asked for and kept until Destroy.
/// </summary>
public class UnitMaterialManager
{
    public enum UsedShader
    {
        CustomDiffuse,
        CustomAlphaDiffuse,
        CustomSilhouette_PD,
    }

    /// <summary>The team colour of a unit's texture; the player's side is blue and the enemy's red.</summary>
    public enum ColorType
    {
        None = 0,
        Blue = 1,
        Red = 2,
        Player = Blue,
        Enemy = Red,
    }

    /// <summary>A unit model and its horse; a blank one (both null) is an empty pool slot.</summary>
    public struct CreateResult
    {
        public GameObject Unit { get; set; }

        /// <summary>The horse under the unit; null for a unit on foot.</summary>
        public GameObject Horse { get; set; }
    }

    public const string DiffuseShaderName = "Custom/Diffuse";
    public const string AlphaDiffuseShaderName = "Custom/AlphaDiffuse";
    public const string SilhouetteShaderName = "Custom/Silhouette_PD";

    private static UnitMaterialManager instance;

    private readonly Dictionary<string, Material> materials = new Dictionary<string, Material>();

    public static UnitMaterialManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UnitMaterialManager();
            }
            return instance;
        }
    }

    public static void ChangeCustomDiffuseShader(Material material)
    {
        material.shader = Shader.Find(DiffuseShaderName);
    }

    public static void ChangeAlphaDiffuseShader(Material material)
    {
        material.shader = Shader.Find(AlphaDiffuseShaderName);
    }

    public static void ChangeSilhouetteShader(Material material)
    {
        material.shader = Shader.Find(SilhouetteShaderName);
    }

    public void Initialize()
    {
        materials.Clear();
    }

    /// <summary>Drops the materials of units that are gone.</summary>
    public void Update()
    {
        List<string> gone = null;
        foreach (var pair in materials)
        {
            if (pair.Value == null)
            {
                (gone = gone ?? new List<string>()).Add(pair.Key);
            }
        }
        if (gone != null)
        {
            gone.ForEach(key => materials.Remove(key));
        }
    }

    /// <summary>Frees the shared materials, at a scene change.</summary>
    public void Destroy()
    {
        foreach (Material material in materials.Values)
        {
            if (material != null)
            {
                Object.Destroy(material);
            }
        }
        materials.Clear();
    }

    public void RegisterUnitMaterial(ColorType colorType, string texturePath, Material material)
    {
        materials[Key(colorType, texturePath)] = material;
    }

    public Material GetUnitMaterial(ColorType colorType, string texturePath)
    {
        Material material;
        materials.TryGetValue(Key(colorType, texturePath), out material);
        return material;
    }

    /// <summary>
    /// Spawns the unit's model under the root, at the given scale, and gives it the material of its texture and colour.
    /// </summary>
    public CreateResult CreateUnitModel(string path, string texturePath, HorseModelType horseModelType, HorseTextureType horseTextureType, GameObject root, ColorType colorType, float scale = 1f)
    {
        GameObject unit = ResourceManager.Spawn(path, root.transform, Daughters.CategoryEnum.Battle, true);
        unit.transform.localScale = Vector3.one * scale;
        Material material = GetUnitMaterial(colorType, texturePath);
        if (material == null)
        {
            material = new Material(Shader.Find(DiffuseShaderName));
            material.mainTexture = ResourceManager.Get<Texture2D>(texturePath, Daughters.CategoryEnum.Battle);
            RegisterUnitMaterial(colorType, texturePath, material);
        }
        foreach (Renderer renderer in unit.GetComponentsInChildren<Renderer>(true))
        {
            renderer.sharedMaterial = material;
        }
        return new CreateResult { Unit = unit };
    }

    private static string Key(ColorType colorType, string texturePath)
    {
        return (int)colorType + ":" + texturePath;
    }
}

public static class UnitMaterialManagerExtensions
{
    /// <summary>The letter that ends the names of the textures of the colour: b, r, or g for none.</summary>
    public static string ColorTypeName(this UnitMaterialManager.ColorType colorType)
    {
        switch (colorType)
        {
            case UnitMaterialManager.ColorType.Blue:
                return "b";
            case UnitMaterialManager.ColorType.Red:
                return "r";
            default:
                return "g";
        }
    }
}
