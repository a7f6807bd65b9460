/*
 * Static helpers used across the game: colors built from 0–255 channels, Transform hierarchy
 * searches and child listing, instantiation under a parent, number, size and time formatting,
 * asset bundle names encoded as "name|key", and small geometry and easing math. The hierarchy
 * searches differ in direction. FindInChildrenByName goes down breadth-first through BFSVisitor,
 * FindInParents and FindInParentsByName climb up, and FindComponentInRelative spreads both ways.
 * Most helpers stand alone; the Instantiate overloads rely on ResetTransform running after
 * reparenting.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Utility {
    /// <summary>
    /// Each channel is divided by 255, so 255 maps to 1.0 and 128 to about 0.502; the code does no
    /// clamping. The int RGBA overload scales alpha the same way.
    /// </summary>
    public static Color ColorFromRGB(int r, int g, int b) {
        var rf = r / (float)0xff;
        var gf = g / (float)0xff;
        var bf = b / (float)0xff;
        return new Color(rf, gf, bf);
    }

    public static Color ColorFromRGBA(int r, int g, int b, int a) {
        var rf = r / (float)0xff;
        var gf = g / (float)0xff;
        var bf = b / (float)0xff;
        var af = a / (float)0xff;
        return new Color(rf, gf, bf, af);
    }

    /// <summary>
    /// Alpha is taken as already in the 0–1 range; only the color channels are scaled by 255.
    /// </summary>
    public static Color ColorFromRGBA(int r, int g, int b, float a) {
        var rf = r / (float)0xff;
        var gf = g / (float)0xff;
        var bf = b / (float)0xff;
        return new Color(rf, gf, bf, a);
    }

    /// <summary>
    /// Draws only the rectangle of the box's x-y extents at its center depth, which is four lines
    /// rather than all twelve box edges. With no duration given, Debug.DrawLine lines last one
    /// frame.
    /// </summary>
    public static void DrawBounds(Bounds b, Color color) {
        Vector3 center = b.center;
        Vector3 min = b.center - b.extents;
        Vector3 max = b.center + b.extents;
        Debug.DrawLine(new Vector3(min.x, min.y, center.z), new Vector3(max.x, min.y, center.z), color);
        Debug.DrawLine(new Vector3(min.x, min.y, center.z), new Vector3(min.x, max.y, center.z), color);
        Debug.DrawLine(new Vector3(max.x, min.y, center.z), new Vector3(max.x, max.y, center.z), color);
        Debug.DrawLine(new Vector3(min.x, max.y, center.z), new Vector3(max.x, max.y, center.z), color);
    }

    /// <summary>
    /// Searches outward from root in both directions. Each node without a T enqueues its children
    /// and its parent, so the T closest in hierarchy hops, up or down, is found first; siblings are
    /// two hops away, through the parent. Returns null when no connected Transform carries T.
    /// </summary>
    public static T FindComponentInRelative<T>(Transform root)
        where T : Component {
        Queue<Transform> bfs = new Queue<Transform>();
        Transform node = null;
        List<Transform> visited = new List<Transform>();
        IComparer<Transform> comparer = new TransformComparer();

        // Add Root
        bfs.Enqueue(root);
        while (bfs.Count > 0) {
            node = bfs.Dequeue();

            // If node is not already visited
            if (visited.BinarySearch(node, comparer) < 0) {
                visited.Add(node);
                visited.Sort(comparer);
            } else {
                continue;
            }

            // Check contents of Visiting node
            T t = node.GetComponent<T>();
            if (t == null) {
                // Not found : Add child node and execute BFS
                for (int i = 0; i < node.childCount; i++) {
                    bfs.Enqueue(node.GetChild(i));
                }
                if (node.parent != null) {
                    bfs.Enqueue(node.parent);
                }
            } else {
                // Find
                return t;
            }
        }
        return null as T;
    }

    /// <summary>
    /// Root itself is checked first, and the shallowest Transform with that name is returned; null
    /// if none matches.
    /// </summary>
    public static Transform FindInChildrenByName(Transform root, string name) {
        // BFS
        BFSVisitor visitor = new BFSVisitor();
        // Returning false stops the walk at this node, and Visit returns it; returning true lets
        // BFSVisitor enqueue the node's children.
        visitor.Callback += delegate (Transform node) {
            // Check contents of Visiting node
            if (node.name == name) {
                // Find
                return false;
            }
            // Not found : Execute BFS
            return true;
        };
        return visitor.Visit(root);
    }

    /// <summary>
    /// Checks root itself before climbing and stops at the first ancestor carrying T. Returns null
    /// once it passes the top of the hierarchy.
    /// </summary>
    public static T FindInParents<T>(Transform root)
        where T : Component {
        for (Transform node = root ; node != null ; node = node.parent) {
            T t = node.GetComponent<T>();
            if (t != null) {
                return t;
            }
        }
        return null as T;
    }

    public static Transform FindInParentsByName(Transform root, string name) {
        for (Transform node = root ; node != null ; node = node.parent) {
            if (node.name == name) {
                return node;
            }
        }
        return null as Transform;
    }

    /// <summary>
    /// Lists direct children only, in sibling order. With ConsiderInactive false, it filters on
    /// activeSelf, so an active child under an inactive parent is still included.
    /// </summary>
    public static List<Transform> GetChildren(Transform root, bool ConsiderInactive)
    {
        List<Transform> orderedChildren = new List<Transform>();

        for (int i = 0; i < root.childCount; i++)
        {
            Transform t = root.GetChild(i);

            if (ConsiderInactive)
            {
                orderedChildren.Add(t);
            }
            else
            {
                if (t.gameObject.activeSelf)
                {
                    orderedChildren.Add(t);
                }
            }
        }

        return orderedChildren;
    }

    /// <summary>
    /// Uses the same filter as GetChildren but counts instead of building a list.
    /// </summary>
    public static int GetChildrenCount(Transform root, bool ConsiderInactive)
    {
        int count = 0;
        for (int i = 0; i < root.childCount; i++)
        {
            Transform t = root.GetChild(i);

            if (ConsiderInactive)
            {
                count++;
            }
            else
            {
                if (t.gameObject.activeSelf)
                {
                    count++;
                }
            }
        }

        return count;
    }

    public static GameObject Instantiate(string resourcesPath, Transform parent) {
        // Resources.Load resolves resourcesPath relative to a Resources folder.
        return Instantiate(Resources.Load(resourcesPath), parent);
    }

    public static GameObject Instantiate(UnityEngine.Object o, Transform parent) {
        var obj = UnityEngine.Object.Instantiate(o) as GameObject;
        var trans = obj.transform;
        // The parent is set first and the transform reset afterwards. Assigning parent keeps the
        // world pose, so only a reset after reparenting puts the clone at the parent's origin with
        // identity rotation and unit scale.
        trans.parent = parent;
        ResetTransform(trans);
        return obj;
    }

    /// <summary>
    /// Convert integer to roman numeral(I ~ MMMCMXCIX)
    /// </summary>
    /// <param name="value">value(~3,999)</param>
    /// <returns></returns>
    public static string IntToRoman(int value) {
        // Each row maps one decimal digit of a place value to its numeral; the thousands row only
        // goes up to 3.
        string[,] RomanString = {
            { "", "I", "II", "III", "IV", "V", "VI", "VII", "VIII", "IX"} , //Units
            { "", "X", "XX", "XXX", "XL", "L", "LX", "LXX", "LXXX", "XC"} , //Decades
            { "", "C", "CC", "CCC", "CD", "D", "DC", "DCC", "DCCC", "CM"} , //Hundreds
            { "", "M", "MM", "MMM", "", "", "", "", "", ""}             //Thousands
        };
        // Digits are reversed so that index i equals the place value (0 for units, 3 for
        // thousands), and the loop walks from the highest place down. Example: 1994 reverses to
        // "4991" and yields M, CM, XC, IV, giving "MCMXCIV".
        var chars = value.ToString().ToCharArray();
        Array.Reverse(chars);
        string retStrVal = string.Empty;
        for (int i = chars.GetLength(0); --i >= 0; ) {
            retStrVal += RomanString[i, Convert.ToInt32(chars[i].ToString())];
        }
        return retStrVal;
    }

    public static void ModifyRendererSettings(Renderer[] renderers, UnitMaterialManager.UsedShader shaderType, bool useShadow, Func<Renderer, bool> customValidation = null) {
        for (int i = 0; i < renderers.Length; i++) {
            Renderer r = renderers[i];

            // Shadow casting and receiving are set on every renderer. A false result from
            // customValidation only skips the shader change, and shader types not listed in the
            // switch leave materials unchanged.
            r.castShadows = useShadow;
            r.receiveShadows = useShadow;

            if (customValidation != null && customValidation(r) == false) {
                continue;
            }
            foreach (Material m in r.materials) {
                switch (shaderType) {
                    case UnitMaterialManager.UsedShader.CustomDiffuse:
                        UnitMaterialManager.ChangeCustomDiffuseShader(m);
                        break;
                    case UnitMaterialManager.UsedShader.CustomAlphaDiffuse:
                        UnitMaterialManager.ChangeAlphaDiffuseShader(m);
                        break;
                    case UnitMaterialManager.UsedShader.CustomSilhouette_PD:
                        UnitMaterialManager.ChangeSilhouetteShader(m);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// 序数語尾を取得（Ordinal suffix）
    /// th, st, nd, rd のいずれか
    /// </summary>
    public static string OrdinalSuffix(int value) {
        string units = "th";
        int tmp = value % 10;
        // value / 10 is already integer division, so tens is the tens digit. So 11, 12, 13 and 111
        // give "th", while 21 gives "st" and 102 gives "nd"; negative remainders match no case and
        // give "th".
        int tens = (int)Math.Floor((double)(value / 10)) % 10;
        if (tens != 1) {
            switch (tmp) {
                case 1: units = "st"; break;
                case 2: units = "nd"; break;
                case 3: units = "rd"; break;
            }
        }
        return units;
    }

    public static Color RandomColor() {
        // The color is opaque, and each channel is an independent Random.value between 0 and 1.
        return new Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value, 1);
    }

    /// <summary>
    /// バイト数を単位付きの文字列に変換
    /// </summary>
    public static string ReadableSuffixes(long sizeBytes, bool isByteSuffixe = false) {
        string[] speedSuffixes = { "bps", "Kbps", "Mbps", "Gbps", "Tbps" };
        string[] byteSuffixes = { "B", "KB", "MB", "GB", "TB" };
        // A negative value is formatted by its magnitude with a leading minus. Zero is returned
        // early because the logarithm is undefined at 0.
        if (sizeBytes < 0) {
            return "-" + ReadableSuffixes(-sizeBytes, isByteSuffixe);
        } else if (0 == sizeBytes) {
            return "0.0 bps";
        }

        // mag is the whole power of 1024 the size reaches, and 1L << (mag * 10) equals 1024 to the
        // power mag. Example: 1536 gives mag 1 and 1536 / 1024 = 1.5, so the result is "1.5 KB"
        // with isByteSuffixe and "1.5 Kbps" without it.
        int mag = (int)Math.Log(sizeBytes, 1024);
        decimal adjustedSize = (decimal)sizeBytes / (1L << (mag * 10));

        return string.Format("{0:n1} {1}", adjustedSize, isByteSuffixe ? byteSuffixes[mag] : speedSuffixes[mag]);
    }

    /// <summary>
    /// 空き容量に特化した、バイト数を単位付きの文字列に変換
    /// </summary>
    public static string ReadableFreeSpaceSize(long sizeBytes) {
        string[] byteSuffixes = { "B", "KB", "MB", "GB", "TB" };
        int mag = (int)Math.Log(sizeBytes, 1024);
        decimal adjustedSize = (decimal)sizeBytes / (1L << (mag * 10));
        string customizedFormat = "{0} {1}";
        if (mag < 2) {
            // 1MB未満は1MBと表示する
            adjustedSize = 1;
            mag = 2;
        } else if (mag == 2) {
            // 端数を10MB単位で切り上げて表示する
            adjustedSize = Mathf.CeilToInt(Mathf.Ceil((float)adjustedSize) / 10) * 10;
        } else {
            // From GB upward the value keeps one decimal, for example "1.5 GB".
            customizedFormat = "{0:n1} {1}";
        }

        return string.Format(customizedFormat, adjustedSize, byteSuffixes[mag]);
    }

    /// <summary>
    /// TimeSpanクラスの値を単位付きの文字列に変換
    /// </summary>
    public static string ReadableTimeSpan(TimeSpan value) {
        // Only nonzero day, hour and minute parts are added and seconds never appear, so a span
        // under one minute gives an empty string. Example: 1 day, 0 hours and 5 minutes gives "1
        // days 5 minutes".
        string retVal = string.Empty;

        if (value.Days > 0)
            retVal += string.Format("{0} days ", value.Days);
        if (value.Hours > 0)
            retVal += string.Format("{0} hours ", value.Hours);
        if (value.Minutes > 0)
            retVal += string.Format("{0} minutes", value.Minutes);

        return retVal;
    }

    public static void ResetTransform(Transform target) {
        target.localPosition = Vector3.zero;
        target.localRotation = Quaternion.identity;
        target.localScale = Vector3.one;
    }

    public static void SetLayerRecursively(GameObject go, int layerNumber) {
        // Passing true includes go itself and inactive descendants.
        foreach (Transform trans in go.GetComponentsInChildren<Transform>(true)) {
            //PathCollision,BuildingMoveは個別配置のため、触らない
            if (trans.gameObject.layer != LayerConst.PathCollision && trans.gameObject.layer != LayerConst.BuildingMove) {
                trans.gameObject.layer = layerNumber;
            }
        }
    }

    /// <summary>
    /// ローカル座標のx座標で並び替えを行います.
    /// </summary>
    public static int SortByLocalPositionX(Transform a, Transform b) {
        // Has the shape of a Comparison<Transform> for List.Sort and orders by ascending local x;
        // equal x returns 0.
        if (a.localPosition.x < b.localPosition.x) {
            return -1;
        }
        if (a.localPosition.x > b.localPosition.x) {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// ローカル座標のy座標で並び替えを行います.
    /// </summary>
    public static int SortByLocalPositionY(Transform a, Transform b) {
        // Works like SortByLocalPositionX, using local y.
        if (a.localPosition.y < b.localPosition.y) {
            return -1;
        }
        if (a.localPosition.y > b.localPosition.y) {
            return 1;
        }

        return 0;
    }


    /// <summary>
    /// assetBundleName変換
    /// </summary>
    /// <param name="assetBundleName">変換前assetBundle名</param>
    /// <param name="keyName">アクセスキー名</param>
    /// <param name="isAssetBundleExtention">assetbundle拡張子指定フラグ</param>
    /// <returns>変換後assetBundle名</returns>
    public static string ConvAssetBundleName(string assetBundleName, string keyName, bool isAssetBundleExtention = true) {
        // A name that already contains "|" is returned unchanged, so converting twice adds no
        // second suffix. Example: ("ui/icons", "k") gives "ui/icons.unity3d|k".
        if (assetBundleName.Contains("|")) {
            return assetBundleName;
        }
        string assetExtention = isAssetBundleExtention ? ".unity3d" : string.Empty;
        return new StringBuilder(assetBundleName).Append(assetExtention).Append("|").Append(keyName).ToString();
    }

    /// <summary>
    /// AssetBundleの名前を取得する
    /// </summary>
    /// <param name="assetBundlePath"></param>
    /// <returns></returns>
    public static string GetAssetBundleName(string assetBundlePath) {
        // Splits at the first "|". For example, "ui/icons.unity3d|k" gives "ui/icons.unity3d",
        // keeping the extension, and input without "|" comes back unchanged.
        var index = assetBundlePath.IndexOf("|");
        if (index < 0) {
            return assetBundlePath;
        }

        return assetBundlePath.Substring(0, index);
    }

    /// <summary>
    /// 現在表示されている画面が指定された画面かどうかを判定する
    /// 現在表示されている画面のUISceneNodeがnullの場合もfalseを返します
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static bool IsCurrentScreen<T>() where T : UISceneNode {
        // The type must match exactly, so a screen whose type derives from T returns false.
        var instance = UISceneManager.Instance;
        if (instance.Current == null) {
            return false;
        }
        return instance.Current.GetType() == typeof(T);
    }

    /// <summary>
    /// 矩形に球体が触れているか判定
    /// (ワールド座標).Y=0の平面上のみ判定可能
    /// </summary>
    public static bool CheckCollisionSquareToSphere(Vector3 spherePosition, float sphereRadius, Vector3 squarePosition, float squareSize) {
        // 正方形の範囲
        float halfWorldSize = squareSize * 0.5f;
        // Works only in the XZ plane against an axis-aligned square; the y of both positions is
        // ignored.
        float xmin = squarePosition.x - halfWorldSize;
        float zmin = squarePosition.z - halfWorldSize;
        float xmax = squarePosition.x + halfWorldSize;
        float zmax = squarePosition.z + halfWorldSize;

        // ユニットと矩形の距離が半径以内
        var pointDistCrossPillar =
            (spherePosition.x >= xmin && spherePosition.x <= xmax) &&
            (spherePosition.z >= (zmin - sphereRadius) && spherePosition.z <= (zmax + sphereRadius));
        var pointDistCrossBeam =
            (spherePosition.x >= (xmin - sphereRadius) && spherePosition.x <= (xmax + sphereRadius)) &&
            (spherePosition.z >= zmin && spherePosition.z <= zmax);
        // The two band tests cover the square widened by the radius along z within its x span, and
        // along x within its z span. The corner regions outside both bands are handled by the
        // circle tests below. Bounds are inclusive, so exact touching counts as a hit.
        if (pointDistCrossPillar || pointDistCrossBeam) {
            return true;
        }

        // ユニットと矩形の距離が半径以内（コーナー）
        float radiusSquare = sphereRadius * sphereRadius;
        // The corner tests compare squared distances, so no square root is needed. Example: a
        // square centered at (0,0,0) with size 2 and a sphere at (1.5,0,1.5) with radius 1 misses
        // both bands. The (xmax, zmax) corner is at squared distance 0.25 + 0.25 = 0.5, which is
        // at most 1, so the result is true.
        float xmindif = xmin - spherePosition.x;
        float xmaxdif = xmax - spherePosition.x;
        float zmindif = zmin - spherePosition.z;
        float zmaxdif = zmax - spherePosition.z;
        xmindif *= xmindif;
        xmaxdif *= xmaxdif;
        zmindif *= zmindif;
        zmaxdif *= zmaxdif;
        var pointDistCornerLT = ((xmindif + zmindif) <= radiusSquare);
        var pointDistCornerLB = ((xmindif + zmaxdif) <= radiusSquare);
        var pointDistCornerRT = ((xmaxdif + zmindif) <= radiusSquare);
        var pointDistCornerRB = ((xmaxdif + zmaxdif) <= radiusSquare);
        if (pointDistCornerLT || pointDistCornerLB || pointDistCornerRT || pointDistCornerRB) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 大小比較(ascendがtrueなら小さい順 falseなら大きい順)
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="ascend"></param>
    /// <returns></returns>
    public static bool MagnitudeComparison<T>(this T x, T y, bool ascend = true) where T : IComparable {
        // This is an extension method. With ascend true it returns true when x is greater than y,
        // and with ascend false when x is less; equal values return false either way. Example:
        // 5.MagnitudeComparison(3) is true, and 5.MagnitudeComparison(3, false) is false.
        int compareResult = x.CompareTo(y);
        if (ascend) {
            return compareResult > 0;
        } else {
            return compareResult < 0;
        }
    }

    public enum RelativeTime {
        After,
        Before,
        Remaining
    }

    /// <summary>
    /// ページ情報のフォーマットを行う
    /// </summary>
    /// <param name="currentPage">現在のページ</param>
    /// <param name="totalPage">合計ページ数</param>
    /// <returns></returns>
    public static string FormatPageIndex(int currentPage, int totalPage)
    {
        // The current page is zero-padded to the digit count of the total, so (3, 12) gives "- 03
        // / 12 -". A current page with more digits than the total is not cut.
        var maxLength = totalPage.ToString().Length;
        return string.Format("- {0} / {1} -", currentPage.ToString().PadLeft(maxLength, '0'), totalPage);
    }

    /// <summary>
    /// 独自係数の多項式によるイージング(Out)
    /// </summary>
    /// <param name="t">current time</param>
    /// <param name="b">beginning value</param>
    /// <param name="c">change in value</param>
    /// <param name="d">duration</param>
    /// <returns></returns>
    public static float GetEasingFuncCustomOut(float t, float b, float c, float d) {
        // t is normalised to u = t / d. pow2 and pow3 are u squared and u cubed, and their
        // products give the fifth and fourth powers. The coefficients sum to about 1.00001, so the
        // output runs from b at t = 0 to about b + c at t = d. The linear coefficient 5.8475 sets
        // a steep start.
        float tmp = t / d;
        t = tmp;
        float pow2 = tmp * t;
        float pow3 = pow2 * t;
        return b + c * (3.795f * pow3 * pow2 + -13.9325f * pow2 * pow2 + 20.38f * pow3 + -15.08999f * pow2 + 5.8475f * t);
    }

    /// <summary>
    /// 独自係数の多項式によるイージング(CircOut)
    /// </summary>
    /// <param name="t">current time</param>
    /// <param name="b">beginning value</param>
    /// <param name="c">change in value</param>
    /// <param name="d">duration</param>
    /// <returns></returns>
    public static float GetEasingFuncCustomCircOut(float t, float b, float c, float d) {
        // Normalises t the same way as GetEasingFuncCustomOut. Here the coefficients sum to 1, so
        // t = d gives b + c, and the starting slope is 3.
        float tmp = t / d;
        t = tmp;
        float pow2 = tmp * t;
        float pow3 = pow2 * t;
        return b + c * (-0.8525f * pow3 * pow2 + 1.1575f * pow2 * pow2 + 1.195f * pow3 + -3.5f * pow2 + 3f * t);
    }

    /// <summary>
    /// 矩形内で指定座標に最も近い座標を求める（Y座標は矩形中心に合わせる）
    /// </summary>
    /// <param name="position">判定する座標</param>
    /// <param name="rectCenter">移動床のセンター座標</param>
    /// <param name="rectHalfSize">移動床（サイズ／２）</param>
    /// <returns></returns>
    public static Vector3 CalcNearRectPosition(Vector3 position, Vector3 rectCenter, float rectHalfSize)
    {
        // x and z are clamped into the square independently, and y is set to the center's height.
        // Example: with center (0,5,0), half size 2 and position (3,0,-1), the result is (2,5,-1).
        Vector3 TargetPosition = position;
        TargetPosition.x = Mathf.Clamp((TargetPosition.x), (rectCenter.x - rectHalfSize), (rectCenter.x + rectHalfSize));
        TargetPosition.y = rectCenter.y;
        TargetPosition.z = Mathf.Clamp((TargetPosition.z), (rectCenter.z - rectHalfSize), (rectCenter.z + rectHalfSize));

        return TargetPosition;
    }
}
