/*
 * Draws the fog over the battle map as a texture with one pixel per sight cell: opaque black while
 * hidden, transparent once seen. Initialize sizes the texture to the sight grid, fills it from the
 * player army's current visibility, subscribes to cell openings and puts it on the renderer's
 * material. Openings only mark pixels dirty, and LateUpdate uploads them.
 */
using UnityEngine;
using DataModel;
using BattleModel;

/// <summary>
/// The fog over the battle map: one pixel for each sight cell of the player's army, dark while
/// hidden and clear once seen. It follows the cells as BattleEyeSightModel reveals them.
/// </summary>
public class BattleEyeSightTexture : MonoBehaviour
{
    private static readonly Color Hidden = new Color(0f, 0f, 0f, 1f);
    private static readonly Color Seen = new Color(0f, 0f, 0f, 0f);

    private Texture2D texture;
    private Color[] pixels;
    private bool dirty;
    private BattleEyeSightModel.EyeSightInfo eyeSightInfo;

    public void Initialize()
    {
        // Unsubscribing first keeps a repeated Initialize from handling each opening twice.
        Release();

        int width = BattleMapModel.EyesightMassWidth;
        int height = BattleMapModel.EyesightMassHeight;
        texture = new Texture2D(width, height);
        pixels = new Color[width * height];

        // With no entry for the army, eyeSightInfo stays null, so every pixel starts hidden and
        // nothing is subscribed.
        BattleEyeSightModel.EyeSightInfos.TryGetValue(BattleCondition.MyArmy.GroupID, out eyeSightInfo);
        for (int x = 0; x < width; x++)
        {
            for (int z = 0; z < height; z++)
            {
                bool visible = eyeSightInfo != null && eyeSightInfo.Visible[x, z];
                pixels[z * width + x] = visible ? Seen : Hidden;
            }
        }
        if (eyeSightInfo != null)
        {
            eyeSightInfo.UpdateCallback += OnCellOpened;
        }
        dirty = true;

        var renderer = GetComponent<Renderer>();
        if (renderer != null)
        {
            renderer.material.mainTexture = texture;
        }
    }

    private void OnCellOpened(int row, int col)
    {
        // Row is x and col is z, so with width 4 the cell (1, 2) sets pixel 2*4+1 = 9.
        pixels[col * texture.width + row] = Seen;
        dirty = true;
    }

    private void LateUpdate()
    {
        // Several openings in one frame cost a single upload.
        if (dirty && texture != null)
        {
            texture.SetPixels(pixels);
            texture.Apply();
            dirty = false;
        }
    }

    private void OnDestroy()
    {
        Release();
    }

    private void Release()
    {
        if (eyeSightInfo != null)
        {
            eyeSightInfo.UpdateCallback -= OnCellOpened;
            eyeSightInfo = null;
        }
    }
}
