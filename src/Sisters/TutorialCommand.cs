namespace Sisters
{
    /// <summary>
    /// チュートリアルの操作指示コマンドです.
    /// </summary>
    public enum TutorialCommand
    {
        /// <summary>
        /// 解釈不能なコマンド.
        /// </summary>
        none = 0,

        /// <summary>
        /// 建物一覧画面を表示する.
        /// </summary>
        go_building_list = 1,

        /// <summary>
        /// （指定された種別の）建設可能施設を選ぶ.
        /// </summary>
        select_building = 2,

        /// <summary>
        /// 議事堂に指定の施設が建ちあがるまで待つ.
        /// </summary>
        wait_build = 3,

        /// <summary>
        /// 議事堂に建設中施設の矢印が表示されて、建設が完了するまで待つ.
        /// </summary>
        wait_build_progress = 4,

        /// <summary>
        /// 最後に建てた施設を選ぶ.
        /// </summary>
        select_last_build_object = 5,

        /// <summary>
        /// 施設の即時完了ができる状態になっている.
        /// </summary>
        buy_building_time = 6,

        /// <summary>
        /// 画面メインメニューから目的のメニューボタンを押下する（interval:0.3秒ある）.
        /// </summary>
        select_menu = 7,

        /// <summary>
        /// 研究唯一のボタンを選択.
        /// </summary>
        go_technology = 8,

        /// <summary>
        /// spriteが上下矢印になる丸ボタンを押す.
        /// </summary>
        select_technology_cell = 9,

        /// <summary>
        /// 上記で研究終了の案内を受けて研究を終える.
        /// </summary>
        wait_unlock_technology = 10,

        /// <summary>
        /// 画面を閉じる.
        /// </summary>
        close_screen = 11,

        /// <summary>
        /// 建っている施設を選ぶ.
        /// </summary>
        select_build_object = 12,

        /// <summary>
        /// 施設選択したすぐあと.
        /// </summary>
        select_update = 13,

        /// <summary>
        /// 施設詳細画面のlevel up.
        /// </summary>
        select_detail_update = 14,

        /// <summary>
        /// 即時完了可能状態を待つ.
        /// </summary>
        buy_update_time = 15,

        /// <summary>
        /// spriteが☆.
        /// </summary>
        select_training = 16,

        /// <summary>
        /// 目的の槍兵を選択状態に.
        /// </summary>
        select_soldier = 17,

        /// <summary>
        /// 訓練開始.
        /// </summary>
        start_training = 18,

        /// <summary>
        /// 即時完了状態を待つ.
        /// </summary>
        buy_training_time = 19,

        /// <summary>
        /// 画面最下部メイン画面遷移の目標ボタン.
        /// </summary>
        go_objective = 20,

        /// <summary>
        /// This command opens the secret box screen ahead of buy_premium_gacha (22).
        /// </summary>
        go_secretbox = 21,

        /// <summary>
        /// 「回す」ボタンを選択.
        /// </summary>
        buy_premium_gacha = 22,

        /// <summary>
        /// メインメニュー「部隊編成」をタップ.
        /// </summary>
        go_deck = 23,

        /// <summary>
        /// 槍兵ボタンをタップ.
        /// </summary>
        select_deck_member = 24,

        /// <summary>
        /// 貰える英雄を確認して閉じる.
        /// </summary>
        select_hero = 25,

        /// <summary>
        /// お宝箱の画面を閉じる.
        /// </summary>
        close_screen_for_secretbox = 26,

        /// <summary>
        /// タップしたビルディングボタンに遷移する.
        /// </summary>
        select_build_object_absolute = 27,

        /// <summary>
        /// 自身のビルディングをタップ.
        /// </summary>
        battle_tap_building = 101,

        /// <summary>
        /// 勝利条件を表示する.
        /// </summary>
        battle_show_win_condition = 102,

        /// <summary>
        /// BRメーターが最大になるのを待つ.
        /// </summary>
        battle_wait_br = 103,

        /// <summary>
        /// クラスタ一覧の英雄をタップする.
        /// </summary>
        battle_spawn_hero = 104,

        /// <summary>
        /// 英雄が生成されるのを待つ.
        /// </summary>
        battle_wait_spawn_hero = 105,

        /// <summary>
        /// 英雄をタップする.
        /// </summary>
        battle_tap_hero = 106,

        /// <summary>
        /// 英雄をスワイプする.
        /// </summary>
        battle_swipe_hero = 107,

        /// <summary>
        /// 英雄が移動するのを待つ.
        /// </summary>
        battle_wait_move_hero = 108,

        /// <summary>
        /// 英雄のAIリストを開く.
        /// </summary>
        battle_change_ai_hero = 109,

        /// <summary>
        /// 英雄のターゲット選択.
        /// </summary>
        battle_swipe_select_hero = 110,

        /// <summary>
        /// 英雄がランで移動するのを待つ.
        /// </summary>
        battle_wait_move_target_hero = 111,

        /// <summary>
        /// 英雄が戦うのを待つ.
        /// </summary>
        battle_wait_war_hero = 112,

        /// <summary>
        /// スキルを使用する.
        /// </summary>
        battle_use_hero_skill = 113,

        /// <summary>
        /// スキルが終わるのを待つ.
        /// </summary>
        battle_wait_skill = 114,

        /// <summary>
        /// もう一回戦うのをタップする.
        /// </summary>
        battle_restart = 115,

        /// <summary>
        /// チュートリアルが終わるのを待つ.
        /// </summary>
        battle_wait_tutorial_end = 116,

        /// <summary>
        /// 英雄を戦わせる.
        /// </summary>
        battle_set_war_heroes = 117,

        /// <summary>
        /// チュートリアル終わり.
        /// </summary>
        battle_tutorial_end = 118,

        /// <summary>
        /// 指定のAIが終わるのを待つ（watch).
        /// </summary>
        battle_wait_watch_br = 119,

        /// <summary>
        /// 対戦ログ.
        /// </summary>
        battle_wait_watch_log = 120,

        /// <summary>
        /// 資源地.
        /// </summary>
        battle_wait_watch_resourceland = 121,

        /// <summary>
        /// 施設ビルドのビルドボタンをタップ.
        /// </summary>
        battle_tap_build_button = 122,

        /// <summary>
        /// 施設ビルド.
        /// </summary>
        battle_build_building = 123,

        /// <summary>
        /// 施設ビルド.
        /// </summary>
        battle_wait_build_building = 124,

        /// <summary>
        /// 採集ぶらぶら.
        /// </summary>
        battle_wait_harvester_back = 125,

        /// <summary>
        /// 兵器.
        /// </summary>
        battle_spawn_weapon = 126,

        /// <summary>
        /// 兵器.
        /// </summary>
        battle_wait_spawn_weapon = 127,

        /// <summary>
        /// 兵器.
        /// </summary>
        battle_set_war_weapon = 128,

        /// <summary>
        /// 兵器.
        /// </summary>
        battle_wait_war_weapon = 129,

        /// <summary>
        /// カメラ下げる.
        /// </summary>
        battle_camera_move_building_area = 130,

        /// <summary>
        /// 内部用敵AI オンオフ スキルオフ.
        /// </summary>
        battle_enemy_ai_on_off = 131,

        /// <summary>
        /// 首都掩護施設.
        /// </summary>
        battle_set_war_tower = 132,

        /// <summary>
        /// 首都掩護施設.
        /// </summary>
        battle_wait_war_tower = 133,

        /// <summary>
        /// 英雄の視界をスワイプする.
        /// </summary>
        battle_swipe_eyesight_hero = 134,

        /// <summary>
        /// AIを待つ.
        /// </summary>
        battle_wait_ai = 135
    }
}
