using UnityEngine;
using System.Collections;

public class ModelSave : MonoBehaviour {
    /// <summary>
    /// Unity runs OnApplicationPause as a coroutine because it returns IEnumerator, so the
    /// body runs on pause.
    /// </summary>
    IEnumerator OnApplicationPause(bool isPause) {
        if (isPause) {
            // セーブ完了まで待つ必要があったら初期化をpauseに修正する
            bool saved = false;
            DataModelImplements.G.interiorServiceRemote.Save(() => {
                saved = true;
            }, false);
            while (!saved) {
                yield return 0;
            }
        }
    }
}
