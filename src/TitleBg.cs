/*
 * Shows only the background at index id and hides the rest; an out-of-range id hides them all.
 */
using System.Collections.Generic;
using UnityEngine;

public class TitleBg : MonoBehaviour
{
    // 背景リスト
    [SerializeField]
    private List<GameObject> m_bgList;

    // 背景切り替え
    public void setBg(int id)
    {
        for (int i = 0; i < m_bgList.Count; i++)
        {
            m_bgList[i].SetActive(i == id);
        }
    }
}
