/*
 * Runs the bomb power-up's graphic and effect. Show starts a routine that grows a mask image from
 * zero, detonates once it passes three quarters of its full width, then finishes the growth and
 * hides the graphic after a short delay. Detonation disables every enemy vehicle within a
 * configured radius and plays an explosion. The end of that explosion triggers the callback given
 * to Show. Init must run first, since it records the mask's full size that the growth aims for.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PowerUpBombController : BaseMonoBehaviour
{
    /// <summary>
    /// Seconds the graphic stays visible after reaching full size.
    /// </summary>
    private const float tribalActiveTime = 0.3f;
    private const float fillSpeed = 3.0f;

    [SerializeField]
    private GameObject bombTribal;
    [SerializeField]
    private Image tribalImageMask;
    [SerializeField]
    private ParticleSystem explosionPS;

    private Vector2 initialSizeDelta;
    private Action onFinished;

    public override void Init()
    {
        base.Init();
        bombTribal.SetActive(false);
        // Read from the mask's current size, so calling Init after a run has started would record
        // a partial size.
        initialSizeDelta = tribalImageMask.rectTransform.sizeDelta;
    }

    public void Show(Action onFinished)
    {
        base.Show();
        this.onFinished = onFinished;
        StartCoroutine(TribalRoutine());
    }

    public override void Hide()
    {
        base.Hide();
        // Stopping the coroutines here also cancels the pending callback if the explosion has not
        // finished yet.
        StopAllCoroutines();
    }

    IEnumerator TribalRoutine()
    {
        bombTribal.transform.position = transform.position;
        bombTribal.transform.rotation = transform.rotation;
        bombTribal.SetActive(true);
        tribalImageMask.rectTransform.sizeDelta = Vector2.zero;

        // Each step adds fillSpeed to both width and height about every 0.01 s. With a full width
        // of 200, the loop stops at 153, the first value past 150.
        while (tribalImageMask.rectTransform.sizeDelta.x <= (initialSizeDelta.x * 3.0f) / 4.0f)
        {
            tribalImageMask.rectTransform.sizeDelta += Vector2.one * fillSpeed;
            yield return new WaitForSeconds(0.01f);
        }

        ApplyBombSystem();
        StartCoroutine(ParticlesRoutine());

        // Growth continues to the full width and can overshoot by up to two units, e.g. 201 for
        // 200.
        while (tribalImageMask.rectTransform.sizeDelta.x < initialSizeDelta.x)
        {
            tribalImageMask.rectTransform.sizeDelta += Vector2.one * fillSpeed;
            yield return new WaitForSeconds(0.01f);
        }
        StartCoroutine(TribalInactiveRoutine());
    }

    IEnumerator ParticlesRoutine()
    {
        explosionPS.Play();

        // Polls until the particles stop, and only then runs the caller's callback, so the
        // caller's state ends with the explosion rather than with the graphic.
        while (explosionPS.isPlaying)
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }

        if (onFinished != null)
        {
            onFinished();
        }
    }

    private void ApplyBombSystem()
    {
        List<Collider> colliders = Physics.OverlapSphere(transform.position, Config.Instance.rulesData.bombData.ratio).ToList();
        colliders.ForEach(delegate (Collider collider)
        {
            // Every collider on the Enemy layer needs an AIVehicleBehaviour on itself or a parent.
            // An enemy with several colliders in range is disabled once per collider.
            if (collider.gameObject.layer == (int)Enums.CollisionLayer.Enemy)
            {
                collider.GetComponentInParent<AIVehicleBehaviour>().Disable();
            }
        });
    }

    IEnumerator TribalInactiveRoutine()
    {
        yield return new WaitForSeconds(tribalActiveTime);
        bombTribal.SetActive(false);
    }
}
