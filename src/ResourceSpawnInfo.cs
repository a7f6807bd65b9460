using UnityEngine;

/// <summary>
/// 演出用オブジェクトの表示情報
/// Apperance info object of production
/// </summary>
[System.Serializable]
public class ResourceSpawnInfo
{
    /// <summary>表示するオブジェクト - Object to appear</summary>
    public Object resource;
    /// <summary>表示するタイミング - Timing to appear</summary>
    public float time = 1.0f;
}
