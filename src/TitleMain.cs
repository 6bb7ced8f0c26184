/*
 * Drives the title menu. It shows unlocked characters from a flag list and opens either from the
 * start of its clip or at its end. It reports when the opening has played through.
 */
using System.Collections.Generic;
using UnityEngine;

public class TitleMain : MonoBehaviour
{
    // タイトルのアニメーション
    [SerializeField]
    private Animator m_animator;

    // 解放メンバー（12人）
    [SerializeField]
    private List<GameObject> m_charaList;

    // 解放メンバーを表示
    public void setupCharacterOpen(List<bool> list)
    {
        for (int i = 0; i < m_charaList.Count; i++)
        {
            // The flag list must be at least as long as m_charaList, or indexing throws.
            m_charaList[i].SetActive(list[i]);
        }
    }

    // 開く
    public void open()
    {
        this.gameObject.SetActive(true);
        m_animator.Play("TitleMain_Open", 0, 0.0f);
    }

    // セーブデータ画面から戻る（開くアニメーションは済み）
    public void openBack()
    {
        this.gameObject.SetActive(true);
        // Starting at normalized time 1 puts the clip at its end, so checkNextEnable need not wait
        // for the opening.
        m_animator.Play("TitleMain_Open", 0, 1.0f);
    }

    // 閉じる
    public void close()
    {
        this.gameObject.SetActive(false);
    }

    // 開き終わったら次へ進める
    public bool checkNextEnable()
    {
        return 1.0f <= m_animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
    }
}
