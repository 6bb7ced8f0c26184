using UnityEngine;

// The end of a clip played through MyAnimatorController: the controller asset's transition
// leaves the state there, and MyAnimatorControllerAttach on the state hears OnStateExit. The
// stand-in has no controller asset, so the host makes that call as the clip would.
public class ClipEnd : MonoBehaviour
{
    private readonly MyAnimatorControllerAttach m_attach = new MyAnimatorControllerAttach();

    private void LateUpdate()
    {
        Animator animator = GetComponent<MyAnimatorController>().getAnimator();
        AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
        if (!GetComponent<MyAnimatorController>().checkAnimEnd() && state.normalizedTime >= 1) m_attach.OnStateExit(animator, state, 0);
    }
}
