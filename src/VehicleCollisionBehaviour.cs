/*
 * Turns the vehicle's physics contacts and trigger entries into static events, sound clips and a
 * single reusable collision particle effect. colliderMode, reset to All on each enable, gates the
 * effect and the enemy collision event: in OnlyTriggers mode a contact raises neither. Trigger
 * handling checks the DeadZone tag first, then dispatches on the other collider's layer.
 */
using UnityEngine;

public class VehicleCollisionBehaviour : MonoBehaviour
{
    [SerializeField]
    private GameObject collisionPSPrefab;

    private ParticleSystem collisionPS;

    public ColliderMode colliderMode;

    //===========================================================================
    //EVENTS
    //===========================================================================

    //--------------------------------
    //Events triggers
    //--------------------------------

    public delegate void CollectableTriggerEnterEventHandler(CollectableID collectableID);
    /// <summary>
    /// Each event starts with an empty delegate so invoking it with no subscribers does not throw.
    /// </summary>
    public static event CollectableTriggerEnterEventHandler CollectableTriggerEnterEvent = delegate (CollectableID a) { };

    public delegate void EnemyCollisionEnterEventHandler();
    public static event EnemyCollisionEnterEventHandler EnemyCollisionEnterEvent = delegate () { };

    public delegate void TotemTriggerEnterEventHandler(TotemType totemType);
    public static event TotemTriggerEnterEventHandler TotemTriggerEnterEvent = delegate (TotemType a) { };

    public delegate void FinishZoneTriggerEnterEventHandler();
    public static event FinishZoneTriggerEnterEventHandler FinishZoneTriggerEnterEvent = delegate () { };

    public delegate void DeadZoneTriggerEnterEventHandler();
    /// <summary>
    /// Unlike the others this is a plain static field, so code outside the class can assign or
    /// invoke it.
    /// </summary>
    public static DeadZoneTriggerEnterEventHandler DeadZoneTriggerEnterEvent = delegate () { };

    //===========================================================================
    //UNITY
    //===========================================================================

    private void Awake()
    {
        // One particle system is created as a child and moved to each hit point, so all hits share
        // this one effect.
        collisionPS = Instantiate(collisionPSPrefab, transform).GetComponent<ParticleSystem>();
    }

    private void OnEnable()
    {
        colliderMode = ColliderMode.All;
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Uses the first contact point; ShowCollisionPS itself skips the effect in OnlyTriggers
        // mode.
        ShowCollisionPS(collision.contacts[0].point);

        if (collision.gameObject.layer == (int)Enums.CollisionLayer.Enemy &&
            colliderMode != ColliderMode.OnlyTriggers)
        {
            OnEnemyCollision();
        }
        else
        {
            // Reached for any non-enemy contact and also for an enemy contact while colliderMode
            // is OnlyTriggers.
            SingletonMonoBehaviour<AudioSystem>.Instance.PlayAudioClip("OnPlayerCollision", AudioLayer.Environment, false);
        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.transform.tag == TagType.DeadZone.ToString())
        {
            DeadZoneTriggerEnterEvent();
        }
        else
        {
            switch (collider.gameObject.layer)
            {
                case 8://Collectable
                    // The collectable's controller is read from the trigger's parent, while the
                    // totem's is on the trigger itself.
                    CollectableTriggerEnterEvent(collider.transform.parent.GetComponent<CollectableController>().CollectableID);
                    break;
                case (int)Enums.CollisionLayer.Totem:
                    TotemTriggerEnterEvent(collider.GetComponent<TotemController>().totemData.type);
                    break;
                case 13://Finish
                    SingletonMonoBehaviour<AudioSystem>.Instance.PlayAudioClip("OnVehicleDisable", AudioLayer.Gameplay, false);
                    FinishZoneTriggerEnterEvent();
                    break;
                default:
                    // Other trigger layers only show the effect at the point of the trigger
                    // nearest the vehicle's position.
                    ShowCollisionPS(collider.ClosestPoint(transform.position));
                    break;
            }
        }

        // Checked apart from the tag test and switch above, so it plays for any trigger on this
        // layer, DeadZone-tagged ones included.
        if (collider.gameObject.layer == 14)
        {
            SingletonMonoBehaviour<AudioSystem>.Instance.PlayAudioClip("OnVehicleCollision", AudioLayer.Environment, false);
        }
    }
    //===========================================================================
    //PUBLIC METHODS
    //===========================================================================

    public void OnEnemyCollision()
    {
        EnemyCollisionEnterEvent();
        SingletonMonoBehaviour<AudioSystem>.Instance.PlayAudioClip("OnVehicleCollision", AudioLayer.Environment, false);
    }
    //===========================================================================
    //PRIVATE METHODS
    //===========================================================================

    private void ShowCollisionPS(Vector3 position)
    {
        if (colliderMode == ColliderMode.OnlyTriggers)
        {
            return;
        }

        collisionPS.transform.position = position;
        collisionPS.Play();
    }
}
