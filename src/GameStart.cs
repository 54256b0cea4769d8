using UnityEngine;

/// <summary>
/// Builds the fight, as the scene would: the managers, a camera, the board with its event and
/// enemy position, and a group of three heroes on case (1, 0); then loads the remembered slot's
/// global save.
/// </summary>
public class GameStart : MonoBehaviour
{
    public int          HeroLife = 10;

    private Vector3[]   m_heroOffsets = new Vector3[] { new Vector3(-0.08f, -0.04f), new Vector3(0.08f, -0.04f), new Vector3(0, 0.06f) };

    private void Awake()
    {
        new GameObject("SaveManager").AddComponent<SaveManager>();
        new GameObject("ResourcesManager").AddComponent<ResourcesManager>();
        new GameObject("TimeManager").AddComponent<TimeManager>();
        new GameObject("Camera").AddComponent<Camera>();

        MainGameplay mainGameplay = new GameObject("MainGameplay").AddComponent<MainGameplay>();
        mainGameplay.Board = new GameObject("Board").AddComponent<Board>();
        mainGameplay.Board.transform.SetParent(mainGameplay.transform);
        mainGameplay.CurrentEvent = new GameObject("Event").AddComponent<BaseGameEvent>();

        GameObject enemyPosition = new GameObject("EnemyPosition");
        enemyPosition.transform.SetParent(mainGameplay.transform);
        enemyPosition.transform.position = mainGameplay.Board.GetPositionAt(1, mainGameplay.Board.Height + 1);

        HeroGroupView group = new GameObject("HeroGroup").AddComponent<HeroGroupView>();
        foreach (Vector3 offset in m_heroOffsets)
        {
            HeroView heroView = new GameObject("Hero").AddComponent<HeroView>();
            heroView.Life = HeroLife;
            heroView.gameObject.AddComponent<Collider2D>();
            heroView.transform.SetParent(group.transform);
            heroView.transform.position = offset;
            group.Units.Add(heroView);
            mainGameplay.PlayerUnits.Add(heroView);
        }
        group.MoveFly(mainGameplay.Board.GetCaseAt(1, 0), 0);

        SaveManager.Instance.SetCurrentSlot(PlayerPrefs.GetInt(SaveManager.CurrentSlotKey, 1));
        SaveManager.Instance.LoadGlobal();
    }
}
