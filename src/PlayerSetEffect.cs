/*
 * Turns one particle effect on and off together with its object: play shows the object before
 * starting it, and stop halts it before hiding it.
 */
using UnityEngine;

// プレイヤーセットのエフェクト
public class PlayerSetEffect : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem m_ps;

    // 再生
    public void play()
    {
        this.gameObject.SetActive(true);
        m_ps.Play();
    }

    // 停止
    public void stop()
    {
        m_ps.Stop();
        this.gameObject.SetActive(false);
    }
}
