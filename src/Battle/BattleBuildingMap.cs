/*
 * MonoBehaviour whose Start only calls a debug hook; the Conditional attribute drops calls to both
 * empty debug methods unless CREATE_DEBUG_TEXTURE is defined, and Update does nothing.
 */
namespace Battle
{
    using BattleModel;
    using Sisters;
    using System.Diagnostics;
    using UnityEngine;

    ///** 危険度マップクラス
    public class BattleBuildingMap : MonoBehaviour
    {
        [SerializeField]
        private bool myGroup = true;

        #region デバグ用
        [Conditional("CREATE_DEBUG_TEXTURE")]
        private void InitForDebug()
        {
        }

        [Conditional("CREATE_DEBUG_TEXTURE")]
        private void UpdatePropertyMapTexture()
        {
        }
        #endregion

        void Start()
        {
            InitForDebug();
        }

        void Update()
        {
        }
    }
}
