using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Group of heroes standing on one board case.
/// </summary>
public class HeroGroupView : MonoBehaviour
{
    public List<HeroView>   Units = new List<HeroView>();
    public bool             CanAvoidAttack;

    private BoardCase       m_currentCase;
    private MonoBehaviour   m_groupEffect;

    public bool HasGroupEffect()
    {
        return m_groupEffect != null;
    }

    public void SetGroupEffect(MonoBehaviour groupEffect)
    {
        m_groupEffect = groupEffect;
    }

    /// <summary>
    /// Leaves the current case, takes the new one and flies there over duration.
    /// </summary>
    public void MoveFly(BoardCase boardCase, float duration)
    {
        if (m_currentCase != null)
        {
            m_currentCase.SetGroup(null);
        }

        m_currentCase = boardCase;
        boardCase.SetGroup(this);

        LeanTween.moveX(gameObject, boardCase.transform.position.x, duration);
        LeanTween.moveY(gameObject, boardCase.transform.position.y, duration);
    }
}
