using UnityEngine;
using System.Collections;

public class ModelSave : MonoBehaviour {
    /// <summary>
    /// Unity calls OnApplicationPause as a method and does not iterate this IEnumerable, so the
    /// body never runs.
    /// </summary>
    IEnumerable OnApplicationPause(bool isPause) {
        if (isPause) {
            // セーブ完了まで待つ必要があったら初期化をpauseに修正する
            bool saved = false;
            DataModelImplements.G.interiorServiceRemote.Save(() => {
                saved = true;
            }, false);
            while (saved) {
                yield return 0;
            }
        }
    }
}
