using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The fight: its board, the player's heroes, the current event and the named positions among its
/// children.
/// </summary>
public class MainGameplay : MonoBehaviour
{
    public static MainGameplay  Instance;

    public Board                Board;
    public List<HeroView>       PlayerUnits = new List<HeroView>();
    public BaseGameEvent        CurrentEvent;
    public InGameBonus          InGameBonus = new InGameBonus();

    private void Awake()
    {
        Instance = this;
    }

    public Vector3 GetPosition(string positionName)
    {
        return transform.Find(positionName).position;
    }
}
