using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game event of the fight: keeps the objects it brings and destroys those still alive when it
/// goes.
/// </summary>
public class BaseGameEvent : MonoBehaviour
{
    private List<GameObject>    m_gameplayGameObjects = new List<GameObject>();

    public void AddGameplayGameObject(GameObject gameplayGameObject)
    {
        if (m_gameplayGameObjects.Contains(gameplayGameObject) == false)
        {
            m_gameplayGameObjects.Add(gameplayGameObject);
        }
    }

    public virtual void OnGameplayEvent(BaseGameplayEvent gameplayEvent)
    {
        Debug.Log("Gameplay event: " + gameplayEvent.GetType().Name);
    }

    private void OnDestroy()
    {
        foreach (GameObject gameplayGameObject in m_gameplayGameObjects)
        {
            if (gameplayGameObject != null)
            {
                Destroy(gameplayGameObject);
            }
        }
    }

    /// <summary>
    /// Moves the main camera by a small random offset and tweens it back.
    /// </summary>
    public static void ShakeCameraLittle()
    {
        Transform camera = Camera.main.transform;
        Vector3 position = camera.position;
        Vector2 offset = Random.insideUnitCircle * 0.03f;
        camera.position = position + offset;

        LeanTween.moveX(camera.gameObject, position.x, 0.15f);
        LeanTween.moveY(camera.gameObject, position.y, 0.15f);
    }
}
