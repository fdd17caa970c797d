/*
 * Keeps a pooled set of AI rival vehicles around a target during a stage. Show spawns the initial
 * group, starts a polling loop that tops up the active count, and subscribes to the static
 * AIVehicleBehaviour.DisableEvent; each disable starts a timer that later adds one to the stage's
 * spawn budget, which the loop then spends. Hide reverses this by unsubscribing, stopping all
 * coroutines and disabling the active vehicles. Init must run before Show, since both spawning
 * paths pop from the pool it creates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIVehiclesController : BaseMonoBehaviour
{
    [SerializeField]
    private GameObject vehiclePrefab;

    private GameObjectPool vehiclesPool;

    private Transform target;

    //===========================================================================
    //PROPERTIES
    //===========================================================================

    public List<GameObject> ActiveVehicles
    {
        get
        {
            return vehiclesPool.ActiveObjects;
        }
    }
    //===========================================================================
    //DATA / VARIABLES
    //===========================================================================

    private List<Transform> aiSpawnPoints;

    private StageData stageData;

    //===========================================================================
    //INIT
    //===========================================================================

    public override void Init()
    {
        vehiclesPool = new GameObjectPool(
            gameObject, vehiclePrefab, 5, transform
        );
    }

    //===========================================================================
    //PUBLIC METHODS
    //===========================================================================

    public void Show(Transform target, StageData stageData)
    {
        // Both fields are stored before spawning because SpawnVehicle and the coroutines read
        // them.
        this.target = target;
        this.stageData = stageData;

        SpawnInitialVehicles();

        StartCoroutine(
            RespawnVehicleRoutine()
        );

        AddListeners();
    }

    public override void Hide()
    {
        // The listener goes first and pending respawn timers are stopped, so no timer adds to the
        // spawn count after Hide.
        RemoveListeners();

        StopAllCoroutines();

        DisableVehicles();
    }

    //===========================================================================
    //EVENTS CALLBACKS
    //===========================================================================

    //--------------------------------
    //Player
    //--------------------------------
    public void OnVehicleDisableEvent(Transform transform)
    {
        // The parameter is unused; because the event is static, a disable raised by any
        // AIVehicleBehaviour queues one delayed budget increase.
        StartCoroutine(
            RewpawnTimerRoutine()
        );
    }

    //===========================================================================
    //EVENT LISTENERS
    //===========================================================================

    protected void AddListeners()
    {
        AIVehicleBehaviour.DisableEvent += OnVehicleDisableEvent;
    }

    protected void RemoveListeners()
    {
        AIVehicleBehaviour.DisableEvent -= OnVehicleDisableEvent;
    }
    //===========================================================================
    //PRIVATE METHODS
    //===========================================================================

    private void SpawnInitialVehicles()
    {
        // Clears vehicles left from an earlier Show before the budget is spent.
        DisableVehicles();

        // Spawns vehiclesToSpawnAmount vehicles, counting it down to zero.
        for (int i = stageData.vehiclesToSpawnAmount; i > 0; i--)
        {
            // The loop bound is read once, so decrementing the budget inside the loop doesn't
            // shorten it; e.g. a budget of 3 gives three spawns and three decrements.
            SpawnVehicle(vehiclesPool.PopObject());
            stageData.DecreaseVehiclesToSpawnAmount(1);
        }

        // Refills the budget with the rivals beyond the initial group, e.g. rivalsMaxAmount 5 and
        // rivalsInitialAmount 3 add 2 for the respawn loop to spend.
        stageData.IncreaseVehiclesToSpawnAmount(stageData.rivalsMaxAmount - stageData.rivalsInitialAmount);
    }

    //===========================================================================
    //COROUTINES
    //===========================================================================

    private IEnumerator RewpawnTimerRoutine()
    {
        // The budget grows only after this pause, so a replacement never appears the moment a
        // vehicle is disabled.
        yield return new WaitForSeconds(stageData.rivalSpawningPauseTime);

        stageData.IncreaseVehiclesToSpawnAmount(1);
    }

    private IEnumerator RespawnVehicleRoutine()
    {
        yield return new WaitForSeconds(stageData.rivalSpawningInitialWaitingTime);

        while (gameObject.activeInHierarchy)
        {
            // Polls every 0.1 s, so at most ten vehicles per second are spawned, and only while
            // the active count is under rivalsMaxAmount and HasVehiclesToSpawn holds.
            yield return new WaitForSeconds(0.1f);
            if (ActiveVehicles.Count < stageData.rivalsMaxAmount && stageData.HasVehiclesToSpawn)
            {
                SpawnVehicle(
                    vehiclesPool.PopObject()
                );
                stageData.DecreaseVehiclesToSpawnAmount(1);
            }
        }
    }

    //===========================================================================
    //MECHANICS
    //===========================================================================

    private void SpawnVehicle(GameObject vehicle)
    {

        Vector3 spawnPoint;
        // The vehicle is placed and activated only when RandomPointOnNavMeshSystem returns a point
        // within spawningDistanceRange of the target; otherwise the popped vehicle stays inactive.
        if (RandomPointOnNavMeshSystem.RandomPoint(target, stageData.spawningDistanceRange, true, out spawnPoint))
        {
            vehicle.transform.position = spawnPoint;
            // Init runs before SetActive so the controller has its components and target before
            // its first Update and FixedUpdate; LookAt after positioning turns the vehicle toward
            // the target from its new spot.
            vehicle.GetComponent<AIVehicleController>().Init(target);
            vehicle.transform.LookAt(target);

            vehicle.SetActive(true);
        }
    }

    private void DisableVehicles()
    {
        // Calls Disable on each active vehicle rather than deactivating it directly, so
        // AIVehicleBehaviour's own disable path runs.
        ActiveVehicles.ForEach(
            (GameObject vehicle) =>
            {
                vehicle.GetComponent<AIVehicleBehaviour>().Disable();
            }
        );
    }

    private void DisableVehicle(GameObject vehicle)
    {
        Rigidbody rigidbody = vehicle.GetComponent<Rigidbody>();

        rigidbody.velocity = new Vector3(0.0f, 0.0f, 0.0f);
        rigidbody.angularVelocity = new Vector3(0.0f, 0.0f, 0.0f);
    }
}
