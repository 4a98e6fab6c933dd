/*
 * Base prop with overridable on-air and off-air hooks and a helper that sets animator State.
 */
using UnityEngine;

public class StudioObject : MonoBehaviour
{
    public Animator anim;

    public virtual void ActiveScene()
    {

    }

    public virtual void DisactiveScene()
    {

    }

    public void SetAnimState(int state)
    {
        anim.SetInteger("State",state);
    }
}
