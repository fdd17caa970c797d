/*
 * The player activates this totem by touching it. Activation swaps the off visual for the on
 * visual and disables each AI vehicle that has an enemy-layer collider within the configured
 * radius. An enemy touching an active totem only gets a pooled collision effect, and Show resets
 * the totem to off.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CollisionLayer = Enums.CollisionLayer;

public class TotemController : BaseMonoBehaviour
{
    public TotemData totemData;
    [SerializeField] private GameObject totemOff;
    [SerializeField] private TotemOnController totemOnController;
    [SerializeField] private GameObject collisionPSPrefab;

    private GameObjectPool collisionPSPool;

    private void OnTriggerEnter(Collider collider)
    {
        switch ((CollisionLayer)collider.gameObject.layer)
        {
            case CollisionLayer.Player:
                Activate();
                break;

            case CollisionLayer.Enemy:
                OnCollision();
                break;
        }
    }

    public override void Init()
    {
        // Pool of five effect objects parented to the totem; the on-visual controller is optional.
        collisionPSPool = new GameObjectPool("CollisionPSPool", collisionPSPrefab, 5, transform);

        if (totemOnController)
        {
            totemOnController.Init();
        }
    }

    public override void Show()
    {
        totemOff.SetActive(true);
        if (totemOnController)
        {
            totemOnController.Hide();
        }
        totemData.isActive = false;
    }

    public void Activate()
    {
        // Repeat player contacts do nothing once the data says the totem is active.
        if (totemData.isActive) { return; }

        if (totemOnController)
        {
            totemOnController.Show();
        }
        totemOff.SetActive(false);
        ApplyActivationSystem();
    }

    public void OnCollision()
    {
        if (!totemData.isActive) { return; }

        ParticleSystem ps = collisionPSPool.PopObject().GetComponent<ParticleSystem>();
        ps.gameObject.SetActive(true);
        ps.transform.position = transform.position;
        ps.Play();
    }

    private void ApplyActivationSystem()
    {
        List<Collider> cols = Physics.OverlapSphere(transform.position, SingletonScriptableObject<Config>.Instance.rulesData.totemEffectRadio).ToList();

        cols.ForEach(collider =>
        {
            if (collider.gameObject.layer == (int)CollisionLayer.Enemy)
            {
                // Looks in the collider's parents for the vehicle, since the enemy-layer collider
                // may sit on a child object.
                collider.GetComponentInParent<AIVehicleBehaviour>().Disable();
            }
        });
    }
}
