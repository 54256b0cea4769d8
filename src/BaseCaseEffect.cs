using UnityEngine;

/// <summary>
/// Effect lying on a board case.
/// </summary>
public class BaseCaseEffect : MonoBehaviour
{
}
