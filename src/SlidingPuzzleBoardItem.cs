/*
 * A moveable board item that also holds a list of sprites set in the editor.
 */
using System.Collections.Generic;
using UnityEngine;

public class SlidingPuzzleBoardItem : MoveableBoardItem
{
    public List<Sprite>     Sprites;
}
