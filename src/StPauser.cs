/*
 * Pauses play by disabling each enabled CharacterBase and Animator that FindObjectsOfType finds,
 * keeping them in a shared static list. Resume re-enables only those and empties the list. Objects
 * that were already disabled stay disabled, and ones destroyed while paused are skipped.
 */
using System.Collections.Generic;
using UnityEngine;

// ポーズ中はキャラクターとアニメーションを止める
public class StPauser
{
    // 止めたもの
    private static List<Behaviour> m_pauseList = new List<Behaviour>();

    // 初期化
    public static void init()
    {
        m_pauseList.Clear();
    }

    // 停止
    public static void Pause()
    {
        List<Behaviour> list = new List<Behaviour>();
        list.AddRange(Object.FindObjectsOfType<CharacterBase>());
        list.AddRange(Object.FindObjectsOfType<Animator>());

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].enabled)
            {
                list[i].enabled = false;
                m_pauseList.Add(list[i]);
            }
        }
    }

    // 再開
    public static void Resume()
    {
        for (int i = 0; i < m_pauseList.Count; i++)
        {
            if (m_pauseList[i] != null) m_pauseList[i].enabled = true;
        }
        m_pauseList.Clear();
    }
}
