/*
 * Wraps a Unity Animator so callers can start states by name or hash and check which state each
 * layer is in. init runs from Awake. Later calls do nothing, because it returns once an Animator
 * is set. init takes the serialized Animator if one is set and otherwise the one on the same
 * GameObject, then sizes the per-layer arrays from its layer count. updateState runs every Update
 * and after each play, and copies each layer's current state into m_stateInfo. checkAnim,
 * checkAnimEnd and playSameSkip read only that copy. Every layer argument indexes these arrays, so
 * it must lie between 0 and the layer count minus one.
 */
using UnityEngine;

namespace Talvenor
{
    public class StAnimatorController : MonoBehaviour
    {
        // アニメーターを個別に指定する場合
        [SerializeField]
        private Animator m_animatorSpecify;

        // アニメーターのレイヤー数
        private int m_animatorLayerCount;

        // アニメーター
        private Animator m_animator;

        // 状態情報（レイヤー別）
        private AnimatorStateInfo[] m_stateInfo;

        // アニメーションハッシュ（最後に再生したアニメ）
        private int[] m_animHash;

        // 前回速度
        private float m_keepSpeed = 1.0f;

        private void Awake()
        {
            init();
        }

        // Update is called once per frame
        private void Update()
        {
            updateState();
        }

        // 初期化
        public void init()
        {
            // 既に初期化済みの場合は終了
            if (m_animator != null) return;

            // アニメーターを指定
            if (m_animatorSpecify != null)
            {
                m_animator = m_animatorSpecify;
            }
            else
            {
                m_animator = GetComponent<Animator>();
            }

            // レイヤー数確保
            m_animatorLayerCount = m_animator.layerCount;

            // 初期化
            m_stateInfo = new AnimatorStateInfo[m_animatorLayerCount];
            m_animHash = new int[m_animatorLayerCount];
        }

        // 状態更新
        public void updateState()
        {
            for (int i = 0; i < m_animatorLayerCount; i++)
            {
                m_stateInfo[i] = m_animator.GetCurrentAnimatorStateInfo(i);
            }
        }

        // アニメーション再生名前（アニメ完全上書き）
        public void play(string name, int layer = 0, float ntime = 0)
        {
            // Play only requests the change, so Update(0) then evaluates the Animator without
            // advancing time. This lets updateState read the new state in the same call.
            m_animator.Play(name, layer, ntime);

            // 反映
            m_animator.Update(0.0f);

            updateState();
        }

        // アニメーション再生ハッシュ（アニメ完全上書き）
        public void play(int hash, int layer = 0, float ntime = 0)
        {
            // ハッシュを保存
            m_animHash[layer] = hash;

            // アニメーション再生
            m_animator.Play(m_animHash[layer], layer, ntime);

            // 反映
            m_animator.Update(0.0f);

            updateState();
        }

        // アニメーション再生ハッシュ（同じアニメは再生をスキップ）
        public void playSameSkip(int hash, int layer = 0, float ntime = 0)
        {
            // 状態を確認
            if (m_stateInfo[layer].fullPathHash == hash)
            {
                // The comparison uses the state cached at the last updateState, and this method
                // does not refresh it itself.
                return;
            }

            m_animHash[layer] = hash;

            // アニメーション再生
            m_animator.Play(m_animHash[layer], layer, ntime);
        }

        // アニメーション終了
        public bool checkAnimEnd(int layer = 0)
        {
            // normalizedTime reaches 1 once a state has finished one full pass. A looping state
            // keeps counting past 1, so this stays true after the first loop.
            return m_stateInfo[layer].normalizedTime >= 1 ? true : false;
        }

        // 再生スピードを変更する
        public void setSpeed(float speed)
        {
            m_animator.speed = speed;
        }

        // 再生スピードを停止する
        public void pause(bool flag)
        {
            if (flag)
            {
                // The speed in effect before pausing is stored so that pause(false) can put it
                // back.
                m_keepSpeed = m_animator.speed;
                m_animator.speed = 0.0f;
            }
            else
            {
                m_animator.speed = m_keepSpeed;
            }
        }
        
        // パラメータが引数と一致するか
        public bool checkAnim(int hash, int layer = 0)
        {
            return m_stateInfo[layer].fullPathHash == hash ? true : false;
        }

        // オブジェクト無効化
        public void objectDsable()
        {
            this.gameObject.SetActive(false);
        }
    }
}
