/*
 * Wraps an ActorViewStandAlone and appends the suffix from SetSuffix to every state and action
 * name, so SetState("Run") with suffix "B" sets "RunB".
 */
using UnityEngine;

public class BulletAlquerque : BulletBase, IPooledObject
{
    public  ActorViewStandAlone View;

    private string              m_suffix;

    public void SetSuffix(string suffix)
    {
        m_suffix = suffix;
        View.SetState("Idle" + m_suffix);
    }

    public void SetState(string state)
    {
        View.SetState(state + m_suffix);
    }

    public void PlayAction(string action)
    {
        View.PlayAction(action + m_suffix, false);
    }

    public void ResetPooledObject()
    {
        // Nothing to reset
    }
}
