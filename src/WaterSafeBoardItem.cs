/*
 * Declares a board item type that adds no members to BaseBoardItem.
 */
using UnityEngine;

public class WaterSafeBoardItem : BaseBoardItem
{
}
