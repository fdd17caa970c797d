/*
 * Plays a totem's activation. Init records the mask's full size. Show shrinks the mask to zero and
 * regrows it, then starts the steady effect and waits for the burst to end. Hide turns the visuals
 * and the steady effect off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TotemOnController : BaseMonoBehaviour
{
    [SerializeField] private GameObject totemOn;
    [SerializeField] private GameObject tribalOn;
    [SerializeField] private Image mask;
    [SerializeField] private ParticleSystem activePS;
    [SerializeField] private ParticleSystem explosionPS;

    private const float fillSpeed = 1f;
    private Vector2 initialSizeDelta;

    public override void Init()
    {
        base.Init();

        initialSizeDelta = mask.rectTransform.sizeDelta;
    }

    public override void Show()
    {
        base.Show();

        StartCoroutine(TotemActivationRoutine());
    }

    public override void Hide()
    {
        tribalOn.SetActive(false);
        totemOn.SetActive(false);
        activePS.Stop();
    }

    IEnumerator TotemActivationRoutine()
    {
        // Set up
        mask.rectTransform.sizeDelta = Vector2.zero;
        tribalOn.SetActive(true);
        totemOn.SetActive(true);
        explosionPS.Play();

        // Grows both axes by 1 unit per step of at least 0.01 s, so a 100-unit mask takes at least
        // 100 steps; if Init was not run, the full size is zero and the loop is skipped.
        while(mask.rectTransform.sizeDelta.x < initialSizeDelta.x)
        {
            mask.rectTransform.sizeDelta += Vector2.one * fillSpeed;
            yield return new WaitForSeconds(0.01f);
        }

        activePS.Play();

        while(explosionPS.isPlaying)
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }
    }
}
