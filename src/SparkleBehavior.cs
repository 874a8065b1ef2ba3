/*
 * A tappable sparkle that carries one reward. SparkleManager spawns it from a pool and calls Init
 * with a free anchor. A tap hides it at once and sends UI particles toward their target; the
 * arrival callback grants the reward, frees the anchor and returns the object to the pool. Every
 * release deselects it, tap or not.
 */
using UnityEngine;
using Lean.Touch;
using Papae.UnitySDK.Managers;

public class SparkleBehavior : LeanSelectableBehaviour
{
    [SerializeField] public Animator myAnimator;
    [SerializeField] public Collider2D myCollider;
    [SerializeField] public LeanSelectable mySelectable;
    [SerializeField] public Transform anchorTransform;
    [SerializeField] public RewardObject myReward;

    public void Init(Transform anchor, RewardObject reward)
    {
        anchorTransform = anchor;
        myReward = reward;
        myCollider.enabled = true;
        transform.position = anchorTransform.position;
    }

    public void AnimateDespawn()
    {
        gameObject.SetActive(false);
    }

    protected override void OnSelectUp(LeanFinger finger)
    {
        // Only a tap counts; a drag or hold that ends on the sparkle only deselects it.
        if (finger.Tap)
        {
            if (myReward.rewardType == GlobalData.RewardsType.Coins)
            {
                // Coins fly as 4 particles, while puzzle pieces and collectibles fly as 1; each
                // passes OnCompleteTravelSparkle as the callback.
                ParticleManager.instance.SpawnBunchOfParticles(4, GlobalData.PoolKeys.COINS_PARTICLE_UI_KEY, null, gameObject.transform.position, useLocalPos: false, false, callback: OnCompleteTravelSparkle);
            } 
            else if (myReward.rewardType == GlobalData.RewardsType.PuzzlePiece || myReward.rewardType == GlobalData.RewardsType.Collectible)
            {
                ParticleManager.instance.SpawnBunchOfParticles(1, GlobalData.PoolKeys.SPARKLE_PARTICLE_UI_KEY, null, gameObject.transform.position, useLocalPos: false, false, callback: OnCompleteTravelSparkle);
            }
        
            // The sparkle is hidden right away, but the reward is granted only when the particle
            // callback runs.
            AnimateDespawn();
        }

        mySelectable.Deselect();
    }

    private void OnCompleteTravelSparkle()
    {
        // The reward is granted first, then the anchor goes back to SparklePositions, then the
        // object is despawned to the same pool key SparkleManager spawns from.
        ClaimReward();
        SparklePositions.instance.ReturnAvailablePosition(anchorTransform);
        PoolManager.Instance.GetPrefabPool(GlobalData.PoolKeys.SPARKLE_PARTICLE_KEY).Despawn(this.gameObject);
    }

    public void ClaimReward()
    {
        // Every claim counts toward sparkle missions, whatever the reward type.
        MissionsManager.instance.UpdateMissions(GlobalData.MissionsType.CollectSparkle);
        switch (myReward.rewardType)
        {
            case GlobalData.RewardsType.Coins:
                CurrencyManager.Instance.AddCoins(myReward.rewardAmount);
                break;
            case GlobalData.RewardsType.Collectible:
                CollectiblesController.instance.UnlockRandomCollectible();
                break;
            case GlobalData.RewardsType.PuzzlePiece:
                // Marks a random piece as pending, then lowers the remaining-pieces counter that
                // Rewards checks before offering piece rewards.
                PuzzleController.instance.SetRandomPiecePending();
                PuzzleController.instance.ReduceRemainingPieces();
                break;
        }
    }
}
