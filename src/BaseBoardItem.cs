using UnityEngine;

/// <summary>
/// Item standing on a board case, told when a group enters or leaves the case.
/// </summary>
public class BaseBoardItem : MonoBehaviour
{
    public bool             DestroyItem;

    protected BoardCase     m_currentCase;

    public BoardCase        CurrentCase { get { return m_currentCase; } }

    public void Initialize(BoardCase boardCase)
    {
        m_currentCase = boardCase;
        boardCase.SetItem(this);
        OnInitializeInternal();
    }

    protected virtual void OnInitializeInternal()
    {
    }

    public virtual void OnEnter(HeroGroupView currentGroup)
    {
    }

    public virtual void OnExit(HeroGroupView currentGroup)
    {
    }
}
