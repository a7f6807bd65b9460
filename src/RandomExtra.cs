/*
 * Random points with y set to zero, for scatter on the horizontal plane.
 */
using UnityEngine;

public static class RandomExtra
{
    public static Vector3 insideUnitCircleXZ
    {
        get
        {
            Vector3 result = Random.insideUnitCircle;
            // Moves the 2D circle's y into z, giving a point inside the unit disc on the XZ plane.
            result.z = result.y;
            result.y = 0;
            return result;
        }
    }

    public static Vector3 insideUnitSphereY0
    {
        get
        {
            Vector3 result = Random.insideUnitSphere;
            result.y = 0;
            return result;
        }
    }
}
