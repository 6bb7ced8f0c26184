using UnityEngine;


/// <summary>
/// Marks whether an animation is running, driven by start and end calls from state callbacks such
/// as MyAnimatorControllerAttach. It can also hide its object when the animation ends. play marks
/// the controller active; playFinishHide also asks end to deactivate the object.
/// </summary>
public class MyAnimatorController : MonoBehaviour
{
    [SerializeField]
    private Animator m_animator;

    private bool m_isActive;
    private bool m_finishHide;

    public void play(string name)
    {
        if(m_animator == null) { return; }
        m_animator.Play(name, 0, 0.0f);
        m_isActive = true;
        m_finishHide = false;
    }

    public void playFinishHide(string name)
    {
        play(name);
        m_finishHide = true;
    }

    public Animator getAnimator() { return m_animator; }

    /// <summary>
    /// Returns true before any play and after each end; it does not inspect the Animator itself.
    /// </summary>
    public bool checkAnimEnd()
    {
        if (m_isActive == false) { return true; }

        return false;
    }

    public void start()
    {
        m_isActive = true;
    }

    public void end()
    {
        m_isActive = false;
        // Hiding happens only for animations started with playFinishHide, because play resets this
        // flag.
        if(m_finishHide == true)
        {
            this.gameObject.SetActive(false);
        }
    }
}
