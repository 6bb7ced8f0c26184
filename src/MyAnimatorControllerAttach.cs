using UnityEngine;


/// <summary>
/// Forwards animator state enter and exit to MyAnimatorController's start and end, so that
/// component has to sit on the same object as the Animator.
/// </summary>
public class MyAnimatorControllerAttach : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<MyAnimatorController>().start();
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<MyAnimatorController>().end();
    }
}
