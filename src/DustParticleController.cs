/*
 * While its object is active, repeatedly takes a dust particle system from a pool, places it at
 * the parent's position and rotation, and plays it, waiting dustAnimationTime seconds between
 * emissions. OnEnable and OnDisable keep at most one such loop running.
 */
using System.Collections;
using UnityEngine;

public class DustParticleController : MonoBehaviour
{
    [SerializeField]
    private GameObject dustPSPrefab;

    private GameObjectPool particlesPool;

    [SerializeField]
    private float dustAnimationTime = 0.25f;

    private Coroutine spawnParticlesRoutine;

    //===========================================================================
    //UNITY
    //===========================================================================

    private void Awake()
    {
        // The pool is parented to the grandparent, so Awake needs this object to have one.
        particlesPool = new GameObjectPool(
            "DustParticles", dustPSPrefab, 5, transform.parent.parent
        );
    }

    private void OnEnable()
    {
        // Stopping the stored routine first keeps a re-enable from starting a second loop.
        if (spawnParticlesRoutine != null) StopCoroutine(spawnParticlesRoutine);
        spawnParticlesRoutine = StartCoroutine(SpawnParticles());
    }

    private void OnDisable()
    {
        if (spawnParticlesRoutine != null) StopCoroutine(spawnParticlesRoutine);
        spawnParticlesRoutine = null;
    }
    //===========================================================================
    //COROUTINES
    //===========================================================================

    private IEnumerator SpawnParticles()
    {
        while (gameObject.activeInHierarchy)
        {
            ParticleSystem ps = particlesPool.PopObject().GetComponent<ParticleSystem>();

            ps.transform.position = transform.parent.position;
            ps.transform.rotation = transform.parent.rotation;
            ps.gameObject.SetActive(true);

            ps.Play();

            // With the default 0.25, four systems are popped per second.
            yield return new WaitForSeconds(dustAnimationTime);
        }
    }
}
