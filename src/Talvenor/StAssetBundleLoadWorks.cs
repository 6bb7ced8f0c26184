/*
 * Tracks one asset bundle load job: its progress state from STATE, a phase counter, the WWW
 * request that fetches the file and the cache entry it fills.
 */
using UnityEngine;

namespace Talvenor
{
    public class StAssetBundleLoadWorks
    {
        public enum STATE
        {
            WAIT,               // 待機中
            LOAD_FILE,          // ファイルロード中
            LOAD_FILE_END,      // ファイルロード完了
            EXPANSION_AB,       // アセットバンドル加工中
            EXPANSION_AB_END,   // アセットバンドル加工完了
            ERROR,
        }

        // ステータス
        public STATE m_state;

        // 制御フェーズ
        public int m_phase;

        // ロードデータ
        public WWW m_www;

        // アセットバンドルキャッシュ
        public StAssetBundleCache m_abChache;
    }
}
