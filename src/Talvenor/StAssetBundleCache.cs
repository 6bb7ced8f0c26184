/*
 * Holds one loaded asset bundle together with its name, its owning group, that group's name and
 * any error text recorded for it.
 */
using UnityEngine;

namespace Talvenor
{
    public class StAssetBundleCache
    {
        // アセットバンドル
        public AssetBundle m_assetBundle;

        // アセットバンドル名
        public string m_name = string.Empty;

        // 管理グループ
        public StAssetBundleCacheGroup m_group;

        public string m_nameGroup = string.Empty;

        // エラー
        public string m_error = string.Empty;
    }
}
