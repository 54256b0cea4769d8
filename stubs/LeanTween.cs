// Stand-in for the LeanTween library: moveX and moveY run in the engine's frames, from the current
// value to the target over scaled time, with the two eases the project asks for.
using System;
using UnityEngine;

public static class LeanTween
{
    public static LTDescr moveX(GameObject gameObject, float to, float time)
    {
        return gameObject.AddComponent<LTDescr>().Begin(0, to, time);
    }

    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        return gameObject.AddComponent<LTDescr>().Begin(1, to, time);
    }
}

/// <summary>
/// One running move, ticked as a component of the object it moves.
/// </summary>
public class LTDescr : MonoBehaviour
{
    private int                 m_axis;
    private float               m_from;
    private float               m_to;
    private float               m_time;
    private float               m_elapsed;
    private Func<float, double> m_ease = k => k;

    internal LTDescr Begin(int axis, float to, float time)
    {
        m_axis = axis;
        m_from = m_axis == 0 ? transform.position.x : transform.position.y;
        m_to = to;
        m_time = time;
        if (time <= 0)
        {
            Apply(1);
        }
        return this;
    }

    public LTDescr setEaseInSine()
    {
        m_ease = k => 1 - Math.Cos(k * Math.PI / 2);
        return this;
    }

    public LTDescr setEaseInOutCubic()
    {
        m_ease = k => k < 0.5f ? 4 * k * k * k : 1 - Math.Pow(2 - 2 * k, 3) / 2;
        return this;
    }

    private void Update()
    {
        m_elapsed += Time.deltaTime;
        float k = m_time > 0 ? Math.Min(1, m_elapsed / m_time) : 1;
        Apply(k);
        if (k >= 1)
        {
            Destroy(this);
        }
    }

    private void Apply(float k)
    {
        Vector3 position = transform.position;
        float value = m_from + (m_to - m_from) * (float)m_ease(k);
        if (m_axis == 0)
        {
            position.x = value;
        }
        else
        {
            position.y = value;
        }
        transform.position = position;
    }
}
