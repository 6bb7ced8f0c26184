/*
 * Groups asset bundle cache entries under one name, with a lock flag kept alongside the list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Talvenor
{
    public class StAssetBundleCacheGroup
    {
        // グループ名
        public string m_name = string.Empty;

        // アセットバンドルキャッシュリスト
        public List<StAssetBundleCache> m_assetBundleCacheList;

        // ロック
        public bool m_lock;
    }
}
