/*
 * When anything enters its trigger, this obstacle spawns a new collision effect and hides its
 * renderer. It then hides itself once the effect's duration has passed, and Show makes it visible
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SmashableObstacleBehaviour : BaseMonoBehaviour
{
    [SerializeField] private GameObject collisionPSPrefab;

    private ParticleSystem collisionPS;
    private Renderer rend;

    public override void Init()
    {
        base.Init();

        rend = GetComponent<Renderer>();
    }

    public override void Show()
    {
        base.Show();

        rend.enabled = true;
    }

    private void OnTriggerEnter()
    {
        // Collision
        if (collisionPSPrefab != null)
        {
            // Spawned under the obstacle's parent, so the effect is not a child of the obstacle
            // being hidden; the field keeps the latest instance for the wait below.
            collisionPS = Instantiate(collisionPSPrefab, transform.position, transform.rotation, transform.parent).GetComponent<ParticleSystem>();
            collisionPS.Play();
        }

        rend.enabled = false;
        StartCoroutine(WaitForPSRoutine());
    }

    IEnumerator WaitForPSRoutine()
    {
        // Without an effect the obstacle is hidden on the next frame.
        yield return new WaitForSeconds(collisionPS != null ? collisionPS.main.duration : 0f);

        Hide();
    }
}
