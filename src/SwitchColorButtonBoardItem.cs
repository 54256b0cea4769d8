/*
 * A floor button that toggles between blue and pink each time a hero group enters it. It shows the
 * pressed or idle state for the current colour and calls OnSwitch after each toggle. If a group
 * already stands on its case at initialisation, the first entry only shows the pressed state,
 * without toggling or calling OnSwitch.
 */
using UnityEngine;

public class SwitchColorButtonBoardItem : BaseBoardItem
{
    public ActorViewStandAlone  View;
    public System.Action        OnSwitch;
    
    private bool                m_lockFirstPress;

    /// <summary>
    /// The value is concatenated into state names such as "PressedBlue" and "IdlePink".
    /// </summary>
    private string              m_currentColor = "Blue";

    protected override void OnInitializeInternal()
    {
        if (m_currentCase.CurrentGroup != null)
        {
            m_lockFirstPress = true;
        }

        SetPositionToCase();
    }

    public override void OnEnter(HeroGroupView currentGroup)
    {
        if (m_lockFirstPress)
        {
            View.SetState("Pressed"+m_currentColor);
            m_lockFirstPress = false;
            return;
        }

        SwitchColor();
        View.SetState("Pressed" + m_currentColor);
        SoundsManager.PlaySound("event:/SFX/Enemy/bossShadowQueen/SFX_BossShadowQueen_color_swap_01");

        if (OnSwitch != null)
        {
            OnSwitch();
        }
    }

    public override void OnExit(HeroGroupView currentGroup)
    {
        View.SetState("Idle" + m_currentColor);
    }

    /// <summary>
    /// This only changes the stored colour; the view updates on the next enter or exit.
    /// </summary>
    public void SetColor(bool isBlue)
    {
        if (isBlue)
        {
            m_currentColor = "Blue";
        }
        else
        {
            m_currentColor = "Pink";
        }
    }

    private void SwitchColor()
    {
        // Any value other than "Blue" becomes "Blue".
        if (m_currentColor == "Blue")
        {
            m_currentColor = "Pink";
        }
        else
        {
            m_currentColor = "Blue";
        }
    }

    public void SetPositionToCase()
    {
        transform.position = m_currentCase.transform.position;
    }
}
