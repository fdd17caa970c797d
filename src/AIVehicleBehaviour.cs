/*
 * Runs an AI vehicle's life cycle. When the vehicle is enabled, it polls its distance to the
 * target that Init sets. Damage triggers, dead zones or leaving range knock it out. Disable plays
 * a burst effect, hides renderers and colliders at once, then waits in a coroutine for any visible
 * disable sound before it deactivates the object and raises DisableEvent. Contact effects play on
 * every hit, but sounds play only when the camera can see the vehicle.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AIVehicleBehaviour : MonoBehaviour
{
    public delegate void DisableEventHandler(Transform transform);
    /// <summary>
    /// Starts with an empty handler, so raising it with no subscribers does not throw; handlers run
    /// after the vehicle object has been deactivated.
    /// </summary>
    public static event DisableEventHandler DisableEvent = (transform) => { };

    [SerializeField] private GameObject disablePSPrefab;
    [SerializeField] private GameObject collisionPSPrefab;
    [SerializeField] private Collider mainCollider;
    [SerializeField] private Transform mainJoint;

    private List<Renderer> rends;
    private List<Collider> cols;
    private ParticleSystem disablePS;
    private ParticleSystem collisionPS;
    private AudioSourceController audioSourceController;
    private Transform target;

    private void Awake()
    {
        rends = GetComponentsInChildren<Renderer>().ToList();
        cols = GetComponentsInChildren<Collider>().ToList();
        // The collision effect is created once as a child of the vehicle and moved to each contact
        // point instead of being spawned per hit.
        collisionPS = Instantiate(collisionPSPrefab, transform).GetComponent<ParticleSystem>();
        audioSourceController = GetComponent<AudioSourceController>();
    }

    private void OnEnable()
    {
        StartCoroutine(DistanceFromTargetRoutine());

        // Restores the renderers and colliders that Disable switched off, so a re-enabled vehicle
        // is visible and solid again.
        rends.SetActive(true);
        cols.SetActive(true);
    }

    private void OnDisable()
    {
        // Realigns the joint with the vehicle's own rotation so it does not start tilted the next
        // time the object is enabled.
        mainJoint.transform.rotation = transform.rotation;
    }

    private void OnTriggerEnter(Collider collider)
    {
        // The effect appears at the point on the other collider closest to the vehicle's centre.
        ShowCollisionPS(collider.ClosestPoint(transform.position));

        if (IsDamageCollision(collider))
        {
            Disable();
        }

        else if (collider.gameObject.layer == (int)Enums.CollisionLayer.DeadZone)
        {
            Disable();
        }

        if (collider.gameObject.layer == (int)Enums.CollisionLayer.DisablingObstacle)
        {
            PlayAudioClip("OnVehicleCollision");
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Only the first contact point of the collision places the effect.
        ShowCollisionPS(collision.contacts[0].point);

        if (collision.gameObject.layer == (int)Enums.CollisionLayer.Player)
        {
            PlayAudioClip("OnVehicleCollision");
        }

        if (collision.gameObject.layer == (int)Enums.CollisionLayer.DeadZone)
        {
            Disable();
        }
    }

    public void Init(Transform target)
    {
        this.target = target;
    }

    public void Disable()
    {
        ShowDisablePS();

        rends.SetActive(false);
        cols.SetActive(false);

        // The object stays active until this coroutine ends, so the disable sound can still play
        // from it.
        StartCoroutine(DisableRoutine("OnVehicleDisable"));
    }

    private bool IsDamageCollision(Collider collider)
    {
        // Damage comes from the DeadZone tag, an active totem (the collider must carry a
        // TotemController) or any projectile; an inactive totem does not count.
        if (collider.gameObject.tag == TagType.DeadZone.ToString())
        {
            return true;
        }

        if (collider.gameObject.layer == (int)Enums.CollisionLayer.Totem && collider.gameObject.GetComponent<TotemController>().totemData.isActive)
        {
            return true;
        }

        if (collider.gameObject.layer == (int)Enums.CollisionLayer.Projectiles)
        {
            return true;
        }

        return false;
    }

    private void ShowDisablePS()
    {
        if (disablePS == null)
        {
            // Created lazily under the vehicle's parent, not the vehicle, so the effect keeps
            // playing after the vehicle object is deactivated; transform.parent must exist.
            disablePS = Instantiate(disablePSPrefab, transform.parent.position, Quaternion.identity, transform.parent).GetComponent<ParticleSystem>();
        }

        disablePS.transform.position = transform.position;
        disablePS.Play();
    }

    IEnumerator DistanceFromTargetRoutine()
    {
        // Checks every 0.1 s and disables the vehicle once it is beyond aiVehicleRespawningRange
        // from target, which ends the checks until the next enable. Init must set target before
        // the first check.
        while (gameObject.activeInHierarchy)
        {
            yield return new WaitForSeconds(0.1f);

            if (GetDistanceToTarget() > SingletonScriptableObject<Config>.Instance.rulesData.aiVehicleRespawningRange)
            {
                Disable();
                yield break;
            }
        }
    }

    private float GetDistanceToTarget()
    {
        return (transform.position - target.position).magnitude;
    }

    private void ResetJoint()
    {
        mainJoint.transform.rotation = transform.rotation;

        var rb = mainJoint.GetComponent<Rigidbody>();
        rb.isKinematic = true;
        rb.isKinematic = false;
        rb.angularVelocity = Vector3.zero;
        rb.velocity = Vector3.zero;
    }

    private void ShowCollisionPS(Vector3 position)
    {
        collisionPS.transform.position = position;
        collisionPS.Play();
    }

    private void PlayAudioClip(string audioClipName)
    {
        if (CameraController.Instance.IsVisible(transform.position))
        {
            audioSourceController.Play(audioClipName);
        }
    }

    IEnumerator DisableRoutine(string audioClipName)
    {
        // When the vehicle is off screen the sound is skipped and the object is deactivated right
        // away; otherwise the coroutine waits in 0.1 s steps for the clip to end.
        if (CameraController.Instance.IsVisible(transform.position))
        {
            audioSourceController.Play(audioClipName);
            while (audioSourceController.IsPlaying)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }

        gameObject.SetActive(false);
        DisableEvent(transform);

        yield return null;
    }
}
