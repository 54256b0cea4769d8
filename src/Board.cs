using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Board of Width x Height cases in x-major order; rows grow upward and the enemies stand above the
/// top row.
/// </summary>
public class Board : MonoBehaviour
{
    public int              Width = 3;
    public int              Height = 3;
    public float            CaseSpacing = 0.4f;

    public List<BoardCase>  Cases;

    private void Awake()
    {
        Cases = new List<BoardCase>();
        for (int x = 0; x < Width; x++)
        {
            for (int y = 0; y < Height; y++)
            {
                BoardCase boardCase = new GameObject("Case" + x + "_" + y).AddComponent<BoardCase>();
                boardCase.X = x;
                boardCase.Y = y;
                boardCase.transform.SetParent(transform);
                boardCase.transform.position = GetPositionAt(x, y);
                Cases.Add(boardCase);
            }
        }
    }

    /// <summary>
    /// Off the board too, e.g. the row above the top one.
    /// </summary>
    public Vector3 GetPositionAt(int x, int y)
    {
        return transform.position + new Vector3(x * CaseSpacing, y * CaseSpacing);
    }

    public BoardCase GetCaseAt(int x, int y)
    {
        if (x < 0 || y < 0 || x >= Width || y >= Height)
        {
            return null;
        }

        return Cases[x * Height + y];
    }

    /// <summary>
    /// The case whose square holds the position, or null off the board.
    /// </summary>
    public BoardCase GetNearestCase(Vector3 position)
    {
        Vector3 local = (position - transform.position) / CaseSpacing;
        return GetCaseAt((int)Math.Round(local.x), (int)Math.Round(local.y));
    }

    public BoardCase GetFreeCase()
    {
        foreach (BoardCase boardCase in Cases)
        {
            if (boardCase.CurrentGroup == null && boardCase.CurrentItemOnTile == null && boardCase.Blocked == false)
            {
                return boardCase;
            }
        }

        return null;
    }
}
