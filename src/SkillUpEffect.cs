/*
 * Places a one-shot skill-up effect on the UI, plays one of three clips on its child's animator
 * and destroys the whole object once that clip has played through.
 */
using UnityEngine;
using UnityEngine.UI;
using Talvenor;

public class SkillUpEffect : MonoBehaviour {
    void Start() {
        
    }

    void Update() {
        // The animator is only fetched in setup, so before setup runs the effect stays alive
        // indefinitely.
        if (m_animator == null) return;

        if (checkAnimEnd()) {
            Destroy(gameObject);
        }
    }

    public void setup(Vector2 pos, int id) {
        m_animator = transform.GetChild(0).GetComponent<Animator>();
        m_rt = gameObject.GetComponent<RectTransform>();
        m_rt.anchoredPosition = pos;
        switch (id) {
            case 0:
                m_animator.Play("skilltree_ef_get01", 0, 0);
                // Updating by zero applies the new state at once, so the state read in Update
                // already belongs to this clip.
                m_animator.Update(0);
                break;
            case 1:
                m_animator.Play("skilltree_ef_get02", 0, 0);
                m_animator.Update(0);
                break;
            case 2:
                m_animator.Play("skilltree_ef_get03", 0, 0);
                m_animator.Update(0);
                break;
            // Id 10 and any unlisted id start no clip, so removal waits for whatever state the
            // animator is already in to reach its end.
            case 10:
                break;
        }

    }

    private Animator m_animator;
    private RectTransform m_rt;

    public bool checkAnimEnd() {
        // A normalized time of 1 means one full pass of the current state.
        if (m_animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1) {
            return true;
        }
        return false;
    }
}
