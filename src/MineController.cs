/*
 * A mine that the player sets off by entering its trigger. Both models are shown while it is
 * armed; once triggered, they alternate every 0.15 s for 0.75 s as a blink. Then both are hidden,
 * colliders within 5 units are checked, AI vehicles on the Enemy layer are disabled and
 * PickUp-layer colliders report an enemy hit to their vehicle. The explosion particles play before
 * the mine hides itself.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using CollisionLayer = Enums.CollisionLayer;

public class MineController : BaseMonoBehaviour
{
    private const float explosionRange = 5f;
    private const float activationTime = 0.75f;
    private const float pauseTime = 0.15f;

    [SerializeField] private GameObject inactive;
    [SerializeField] private GameObject active;

    [SerializeField] private GameObject explosionPSPrefab;
    private ParticleSystem explosionPS;

    public override void Show()
    {
        base.Show();

        SetActive(true);
    }

    public void Activate()
    {
        // Only a mine not yet set off (both objects shown, as Show leaves them) starts the
        // routine; while it blinks or after the blast one or both are hidden.
        if (inactive.activeSelf && active.activeSelf)
        {
            StartCoroutine(ActivationRoutine());
        }
    }

    private IEnumerator ActivationRoutine()
    {
        var initialTime = Time.time;
        // The body runs before each check, so it toggles about five times (at 0, 0.15, 0.30, 0.45
        // and 0.60 s), in game time.
        while ((initialTime + activationTime) > Time.time)
        {
            // On the first pass both are visible, so inactive is hidden and active shown; later
            // passes swap them.
            if (inactive.activeInHierarchy)
            {
                ShowActive();
            } 
            else
            {
                ShowInactive();
            }

            yield return new WaitForSeconds(pauseTime);
        }

        SetActive(false);

        ApplyDamageSystem();
        ShowExplosionPS();

        // Hide waits until the particles stop; with no prefab it runs at once.
        while (explosionPS != null && explosionPS.isPlaying)
        {
            yield return new WaitForSeconds(0.1f);
        }

        Hide();

        yield return null;
    }

    private void ApplyDamageSystem()
    {
        var colliders = Physics.OverlapSphere(transform.position, explosionRange).ToList();
        // Each collider is handled on its own, so a vehicle with several colliders in range gets
        // one call per collider.
        colliders.ForEach(collider =>
        {
            if (collider.gameObject.layer == (int)CollisionLayer.Enemy)
            {
                var aiVehicleBehaviour = collider.GetComponentInParent<AIVehicleBehaviour>();
                if (aiVehicleBehaviour)
                {
                    aiVehicleBehaviour.Disable();
                }
            }

            if (collider.gameObject.layer == (int)CollisionLayer.PickUp)
            {
                collider.GetComponentInParent<VehicleCollisionBehaviour>().OnEnemyCollision();
            }
        });
    }

    private void ShowExplosionPS()
    {
        // The particle instance is created once and reused on later explosions.
        if (explosionPSPrefab != null && explosionPS == null)
        {
            explosionPS = Instantiate(explosionPSPrefab, transform).GetComponent<ParticleSystem>();
        }

        if (explosionPS != null)
        {
            explosionPS.Play();
        }
    }

    private void ShowActive()
    {
        inactive.SetActive(false);
        active.SetActive(true);
    }

    private void ShowInactive()
    {
        inactive.SetActive(true);
        active.SetActive(false);
    }

    private void SetActive(bool isActive)
    {
        inactive.SetActive(isActive);
        active.SetActive(isActive);
    }

    private void OnTriggerEnter(Collider collider)
    {
        var layer = (CollisionLayer)collider.gameObject.layer;
        switch (layer)
        {
            case CollisionLayer.Player:
                Activate();
                break;
            default:
                break;
        }
    }
}
