/*
 * Drives the level's base. It mirrors each totem's state onto its own totem visuals and hides the
 * finish zone while no totem is active. It plays a pooled effect when the player enters its
 * trigger, and on level completion it plays a one-off effect before calling back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CollisionLayer = Enums.CollisionLayer;

public class LevelBaseController : BaseMonoBehaviour
{
    [Header("Same order than TotemType")]
    [SerializeField] private List<LevelBaseTotemController> totems;
    [SerializeField] private GameObject collisionPSPrefab;
    [SerializeField] private GameObject levelCompletePSPrefab;
    [SerializeField] private GameObject finishZone;

    private ParticleSystem levelCompletePS;
    private Action onLevelComplete;
    private GameObjectPool collisionPSPool;

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.layer == (int)CollisionLayer.Player)
        {
            // Collision
            ParticleSystem ps = collisionPSPool.PopObject().GetComponent<ParticleSystem>();
            ps.gameObject.SetActive(true);
            ps.transform.position = transform.position;
            ps.Play();
        }
    }

    public override void Init()
    {
        // The pool starts with one effect object parented to the base.
        collisionPSPool = new GameObjectPool("CollisionPSPool", collisionPSPrefab, 1, transform);
    }

    public void Show(List<TotemData> totemsData)
    {
        if (!totemsData.Any(data => data.isActive))
        {
            finishZone.gameObject.SetActive(false);
        }

        // totemsData is read by the same index, so it needs at least as many entries as totems, in
        // the same order.
        for (int i = 0; i < totems.Count; i++)
        {
            totems[i].Show(totemsData[i]);
        }
    }

    public void ShowFinishZone()
    {
        finishZone.gameObject.SetActive(true);
    }

    public void ShowLevelComplete(Action onLevelComplete)
    {
        this.onLevelComplete = onLevelComplete;
        StartCoroutine(LevelCompleteRoutine());
    }

    IEnumerator LevelCompleteRoutine()
    {
        InstantiateLevelCompletePS();

        levelCompletePS.Play();

        float initialTime = Time.time;

        // Polls every 0.1 s, so the callback fires up to about 0.1 s after the effect's duration:
        // with a 2 s duration started at t = 10, it runs at the first check at or after t = 12.
        while (initialTime + levelCompletePS.main.duration > Time.time)
        {
            yield return new WaitForSeconds(0.1f);
        }

        onLevelComplete?.Invoke();
    }

    private void InstantiateLevelCompletePS()
    {
        if (levelCompletePSPrefab != null && levelCompletePS == null)
        {
            levelCompletePS = Instantiate(levelCompletePSPrefab, finishZone.transform).GetComponent<ParticleSystem>();
        }
    }
}
