using UnityEngine;

public class UpgradesController : Singleton<UpgradesController>
{
    public UpgradeBase[] upgradeList;

    const int UPDATE_SECONDS = 1;
    private float accumulatedTime;

    private void Start()
    {
        Initialize();
    }

    private void Initialize()
    {
        foreach(UpgradeBase upgradeItem in upgradeList)
        {
            upgradeItem.Init();
        }
    }

    void Update()
    {
        accumulatedTime = accumulatedTime + Time.deltaTime;

        // Subtracting UPDATE_SECONDS rather than resetting keeps the leftover fraction, so long
        // frames catch up one tick per frame.
        if(accumulatedTime >= UPDATE_SECONDS)
        {
            accumulatedTime -= UPDATE_SECONDS;

            foreach(UpgradeBase upgradeItem in upgradeList)
            {
                upgradeItem.ElapseSeconds(UPDATE_SECONDS);
            }
        }
    }
}
