/*
 * A collectible potion. Start finds its view if none was assigned and plays the spawn action. When
 * a hero group enters, it plays the pickup, detaches from its case and destroys itself once the
 * take action ends. Its destruction reports a collection to the in-game bonus.
 */
using UnityEngine;

public class PotionBoardItem : BaseBoardItem
{
    public ActorViewStandAlone  View;

    public void Start()
    {
        if (View == null)
        {
            View = GetComponent<ActorViewStandAlone>();
            if (View == null)
            {
                View = GetComponentInChildren<ActorViewStandAlone>();
            }
        }
        View.PlayAction("Spawn", false);
        
        DestroyItem = false;
    }

    public override void OnEnter(HeroGroupView currentGroup)
    {
        SoundsManager.PlaySound("event:/SFX/Item/SFX_Item_Potion_pickUp_01");
        View.SetState("Taken");
        View.PlayAction("Take", false);
        transform.Find("VisualSocle").gameObject.SetActive(false);
        Destroy(gameObject, View.GetActionDuration("Take"));

        if (CurrentCase != null)
        {
            CurrentCase.SetItem(null);
        }
    }

    /// <summary>
    /// Unity calls this on any destruction of the object, not only after a pickup.
    /// </summary>
    private void OnDestroy()
    {
        MainGameplay.Instance.InGameBonus.OnCollectItem();
    }
}
