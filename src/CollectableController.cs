/*
 * A spinning pickup with two visual variants: Show displays the active model for an uncollected
 * item and the inactive one otherwise. When a collider on the PickUp layer enters its trigger, it
 * plays a sound and a short scale punch. Only when that tween completes does it spawn the
 * collision particles and hide both models.
 */
using DG.Tweening;
using UnityEngine;
using CollisionLayer = Enums.CollisionLayer;

public class CollectableController : BaseMonoBehaviour
{
    [Header("Data")]
    [SerializeField] private CollectableID collectableID;

    [Header("GameObjects")]
    [SerializeField] private GameObject active;
    [SerializeField] private GameObject inactive;

    [Header("FXs")]
    [SerializeField] private AudioClip audioClip;
    [SerializeField] private GameObject collisionPSPrefab;
    private ParticleSystem collisionPS;

    [SerializeField] private float rotationSpeed = 2f;

    #region Properties
    public CollectableID CollectableID { get => collectableID; }
    #endregion

    #region MonoBehaviourMethods
    private void Update()
    {
        if (gameObject.activeInHierarchy)
        {
            // Turns rotationSpeed degrees per frame, not per second, so the spin rate follows the
            // frame rate.
            transform.Rotate(new Vector3(0f, rotationSpeed, 0f));
        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.layer != (int)CollisionLayer.PickUp) return;

        OnCollision();

        // Audio
        AudioSystem.Instance.PlayAudioClip(audioClip, AudioLayer.Gameplay, false);
    }
    #endregion


    public void Show(bool collected)
    {
        if (!collected)
        {
            ShowActive();
        }
        else
        {
            ShowInactive();
        }
    }

    public override void Hide()
    {
        active.gameObject.SetActive(false);
        inactive.gameObject.SetActive(false);
        StopAllCoroutines();
    }

    public void ShowActive()
    {
        active.gameObject.SetActive(true);
        inactive.gameObject.SetActive(false);
    }

    public void ShowInactive()
    {
        active.gameObject.SetActive(false);
        inactive.gameObject.SetActive(true);
    }

    private void OnCollision()
    {
        // Punch of 0.1 on each axis over 0.15 s, with 10 vibrations and elasticity 1; Hide runs in
        // the completion callback so the pickup stays visible while it pulses.
        transform.DOPunchScale(Vector3.one * 0.1f, 0.15f, 10, 1f).OnComplete(() =>
        {
            ShowCollisionPS();
            Hide();
        });
    }

    private void ShowCollisionPS()
    {
        if (collisionPSPrefab != null)
        {
            // A new particle instance is parented under this object on every collision, and the
            // field then points to the latest one.
            collisionPS = Instantiate(collisionPSPrefab, transform).GetComponent<ParticleSystem>();
        }

        if (collisionPS != null)
        {
            collisionPS.Play();
        }
    }
}
