using UnityEngine;

public class UnlockAnim : StateMachineBehaviour
{
    public bool exitWallJump;
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Clears WallJump as soon as this state is entered, so the animator does not transition
        // into it again.
        animator.SetBool("WallJump", false);
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        
    }
}
