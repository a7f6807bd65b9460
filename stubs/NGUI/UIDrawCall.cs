// Stand-in for the UI toolkit: the batch a panel draws its widgets with; here it only holds the material.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping
    {
        None = 0,
        SoftClip = 3,
        ConstrainButDontClip = 2,
    }

    public Material baseMaterial;

    Material mDynamicMat;

    /// <summary>The material the batch draws with: a copy of the base material, made when first asked for.</summary>
    public Material dynamicMaterial
    {
        get
        {
            if (mDynamicMat == null) mDynamicMat = baseMaterial != null ? new Material(baseMaterial) : null;
            return mDynamicMat;
        }
    }
}
