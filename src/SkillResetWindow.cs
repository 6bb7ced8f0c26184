/*
 * Shows or hides the skill reset confirmation; opening also calls CommonSystem.guidance(42).
 */
using UnityEngine;

// スキルリセット確認ウィンドウ（キー入力はシーン管理側）
public class SkillResetWindow : MonoBehaviour
{
    public void open()
    {
        this.gameObject.SetActive(true);
        CommonSystem.guidance(42);
    }

    public void close()
    {
        this.gameObject.SetActive(false);
    }
}
