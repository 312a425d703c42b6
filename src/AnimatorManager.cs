/*
 * Raises a static event each time an animator state using this behaviour exits, passing that
 * state's info to every subscriber; with no subscribers nothing is called.
 */
using UnityEngine;

public class AnimatorManager : StateMachineBehaviour
{
    public delegate void DoneAnimation(AnimatorStateInfo stateinfo);
    public static event DoneAnimation onDoneAnimation;
    public static void TriggerDoneAnimationEvent(AnimatorStateInfo stateinfo)
    {
        if (onDoneAnimation != null)
        {
            onDoneAnimation(stateinfo);
        }
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);
        TriggerDoneAnimationEvent(stateInfo);
    }
}
