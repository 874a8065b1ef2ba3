/*
 * Subscribes at Start to the penguin spawn event of PingusManager. When the world save data marks
 * a new penguin and the order is above 0, it opens the NewPenguin screen and sends an unlock
 * analytics event with the penguin id, order and world id.
 */
using UnityEngine;

public class NewPenguinController : MonoBehaviour
{

    // Start is called before the first frame update
    private void Start()
    {
        Singleton<PingusManager>.Instance.OnPenguinSpawn += OnNewPenguinDiscovered;
    }

    private void OnNewPenguinDiscovered(int order, SpawnType spawnType, MergeableType mergeableType)
    {
        if (Singleton<GameDataManager>.Instance.GetWorldSavedData().PenguinsData.isNewPenguin)
        {
            // Order 0 never opens the screen, even when isNewPenguin is set.
            if (order > 0)
            {
                int worldId = Singleton<GameDataManager>.Instance.CurrentWorldId;
                MenuController.instance.ShowScreen(MenuScreenId.NewPenguin, 0.1f);
                Singleton<UnityAnalyticsManager>.Instance.UnlockPenguinEvent(Singleton<PingusManager>.Instance.GetPenguinIdByOrder(order), order, worldId);
            }
        }
    }
}
