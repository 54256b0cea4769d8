using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// View of an actor: records its current state and action; Actions give the actions' lengths.
/// </summary>
public class ActorViewStandAlone : MonoBehaviour
{
    public List<AnimationClip>  Actions = new List<AnimationClip>();

    public string               CurrentState;
    public string               CurrentAction;

    public void SetState(string state)
    {
        CurrentState = state;
    }

    public void PlayAction(string action, bool loop)
    {
        CurrentAction = action;
    }

    /// <summary>
    /// 0 for an action with no clip.
    /// </summary>
    public float GetActionDuration(string action)
    {
        foreach (AnimationClip clip in Actions)
        {
            if (clip.name == action)
            {
                return clip.length;
            }
        }

        return 0;
    }
}
