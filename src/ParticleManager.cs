/*
 * Flies pooled UI particles from a start point to the counter that matches their pool key and runs
 * a callback once enough of them have arrived. SpawnBunchOfParticles works out the origin and
 * starts one TravelParticle coroutine per particle, each delayed by its index times
 * delayBetweenParticles. Every coroutine takes an instance from PoolManager's pool, moves it
 * linearly over travelTime, returns it to the pool and reports its arrival. GetTarget maps the key
 * to a target transform. Awake stores the most recently awakened component in the static instance.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Sends a bunch of UI particles to the coins, gems or sparkle counter; the callback runs when they arrive.
/// </summary>
public class ParticleManager : MonoBehaviour
{
    public static ParticleManager instance;

    public Transform coinsTarget;
    public Transform gemsTarget;
    public Transform sparkleTarget;
    public float travelTime = 0.5f;
    public float delayBetweenParticles = 0.05f;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The particles leave one after another; the callback runs when the first one arrives, or the last one.
    /// </summary>
    public void SpawnBunchOfParticles(int amount, string poolKey, RectTransform parent, Vector3 position = default(Vector3), bool useLocalPos = false, bool callbackOnFirstParticle = false, Action callback = null)
    {
        // With nothing to send, the callback runs at once, so callers always get it.
        if (amount <= 0)
        {
            callback?.Invoke();
            return;
        }

        Vector3 origin = position;
        if (parent != null)
        {
            // When parent is null, position is used as given. With useLocalPos it is an offset
            // from the parent, otherwise it is ignored. For example, a parent at (100, 50, 0) with
            // position (10, 0, 0) and useLocalPos gives an origin of (110, 50, 0).
            origin = useLocalPos ? parent.position + position : parent.position;
        }

        int arrivedParticles = 0;
        // The counter is shared by every closure of this call and passes this value only once, so
        // the callback fires once. With amount 3 and the default 0.05 delay, the particles leave
        // at 0, 0.05 and 0.1 s, and a last-particle callback runs after about 0.6 s.
        int particlesForCallback = callbackOnFirstParticle ? 1 : amount;
        for (int i = 0; i < amount; i++)
        {
            StartCoroutine(TravelParticle(poolKey, origin, i * delayBetweenParticles, () =>
            {
                arrivedParticles++;
                if (arrivedParticles == particlesForCallback)
                {
                    callback?.Invoke();
                }
            }));
        }
    }

    private IEnumerator TravelParticle(string poolKey, Vector3 origin, float delay, Action onArrive)
    {
        yield return new WaitForSeconds(delay);

        PrefabPool pool = PoolManager.Instance.GetPrefabPool(poolKey);
        GameObject particle = pool.Spawn(origin, Quaternion.identity);
        // The target is read once, so a moving counter is not followed.
        Vector3 target = GetTarget(poolKey).position;
        for (float time = 0; time < travelTime; time += Time.deltaTime)
        {
            particle.transform.position = Vector3.Lerp(origin, target, time / travelTime);
            yield return null;
        }

        pool.Despawn(particle);
        onArrive();
    }

    private Transform GetTarget(string poolKey)
    {
        switch (poolKey)
        {
            case GlobalData.PoolKeys.GEM_PARTICLE_UI_KEY:
                return gemsTarget;
            case GlobalData.PoolKeys.SPARKLE_PARTICLE_UI_KEY:
                return sparkleTarget;
            default:
                // Any other key, including the coin key, goes to coinsTarget.
                return coinsTarget;
        }
    }
}
