/*
 * Sets the tutorial progress to BattleTutorialEnd before switching to the Opening scene, so the
 * new scene sees the updated progress.
 */
using UnityEngine;

/// <summary>
/// BattleTutorialTestシーン用だけにアタッチされるクラス
/// </summary>
public class BattleTutorialTest : MonoBehaviour {
    /*
    この"NEXT"ボタンをタップすると、modelのTutorialProgressのBattleTutorialEndに更新して、
    次のシーンに遷移させます。
    */
    public void OnNextButtonClick() {
        Model.Instance.TutorialModel.Progress = TutorialModel.ProgressEnum.BattleTutorialEnd;
        Game.Instance.ChangeScene(SceneName.Opening, true);
    }
}
