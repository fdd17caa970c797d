using System;
using System.Linq;
using UnityEngine;
using CollisionLayer = Enums.CollisionLayer;

namespace Host
{
    /// <summary>
    /// A world scene: its WorldController with the stages of the world, each saved hidden until a
    /// level shows it, and the dead zone under the roads. Objects a player can `touch` carry
    /// capitalised names (Stage01, RedTotem, Grim1, Chest, Obstacle, Mine, FinishZone, DeadZone).
    /// </summary>
    public static class Worlds
    {
        public static void Build(WorldType world)
        {
            WorldController worldController = Wiring.Make<WorldController>("WorldController");
            Wiring.Set(worldController, "stageControllers", Enumerable.Range(0, Config.TotalWorldStageAmount)
                .Select(i => Stage(worldController.transform, i)).ToList());

            GameObject deadZone = new GameObject("DeadZone");
            Place(deadZone, new Vector3(0f, -50f, 0f), CollisionLayer.DeadZone);
            deadZone.tag = TagType.DeadZone.ToString();
        }

        private static StageController Stage(Transform world, int index)
        {
            GameObject go = new GameObject("Stage" + (index + 1).ToString("00"), typeof(RectTransform));
            go.transform.SetParent(world, false);
            go.transform.localPosition = new Vector3(1000f * index, 0f, 0f);
            StageController stage = go.AddComponent<StageController>();
            // Made apart so a stage never takes over the previous stage's chest or base.
            stage.chestController = Collectable("Chest", go.transform, CollectableID.Chest, new Vector3(0f, 0f, 200f));
            stage.levelBaseController = Base(go.transform);
            Wiring.Add<StageController>(go);

            stage.spawnPoint.localPosition = Vector3.zero;
            stage.totemControllers = Enum.GetValues(typeof(TotemType)).Cast<TotemType>().Select(type => Totem(go.transform, type)).ToList();
            stage.grimControllers = new[] { CollectableID.Grim1, CollectableID.Grim2, CollectableID.Grim3 }
                .Select((id, i) => Collectable(id.ToString(), go.transform, id, new Vector3(-30f + 30f * i, 0f, 40f + 60f * (i % 2)))).ToList();

            SmashableObstacleBehaviour obstacle = Wiring.Make<SmashableObstacleBehaviour>("Obstacle", go.transform);
            Place(obstacle.gameObject, new Vector3(15f, 0f, 20f), (CollisionLayer)14);
            stage.smashableObstacleBehaviours.Add(obstacle);

            MineController mine = Wiring.Make<MineController>("Mine", go.transform);
            Place(mine.gameObject, new Vector3(-15f, 0f, 60f), 0);
            Duration(mine, "explosionPSPrefab", 1f);
            stage.dynamicEnemyObstacles.Add(mine);

            go.SetActive(false);
            return stage;
        }

        private static TotemController Totem(Transform stage, TotemType type)
        {
            GameObject go = new GameObject(type + "Totem", typeof(RectTransform));
            go.transform.SetParent(stage, false);
            TotemController totem = go.AddComponent<TotemController>();
            TotemOnController on = Wiring.Make<TotemOnController>("totemOnController", go.transform);
            on.transform.Find("mask").GetComponent<RectTransform>().sizeDelta = new Vector2(30f, 30f);
            Wiring.Set(totem, "totemOnController", on);
            Wiring.Add<TotemController>(go);
            totem.totemData.type = type;
            Place(go, new Vector3(60f * ((int)type - 1), 0f, 80f + 40f * ((int)type % 2)), CollisionLayer.Totem);
            return totem;
        }

        /// <summary>A grim or the chest: the trigger is its active model, under the controller.</summary>
        private static CollectableController Collectable(string name, Transform stage, CollectableID id, Vector3 at)
        {
            CollectableController collectable = Wiring.Make<CollectableController>(name, stage);
            Wiring.Set(collectable, "collectableID", id);
            collectable.transform.localPosition = at;
            Place(collectable.transform.Find("active").gameObject, Vector3.zero, (CollisionLayer)8);
            return collectable;
        }

        private static LevelBaseController Base(Transform stage)
        {
            LevelBaseController levelBase = Wiring.Make<LevelBaseController>("LevelBase", stage);
            levelBase.transform.localPosition = new Vector3(0f, 0f, -20f);
            Wiring.Set(levelBase, "totems", Enum.GetNames(typeof(TotemType))
                .Select(type => Wiring.Make<LevelBaseTotemController>(type + "BaseTotem", levelBase.transform)).ToList());
            GameObject finish = levelBase.transform.Find("finishZone").gameObject;
            finish.name = "FinishZone";
            Place(finish, Vector3.zero, (CollisionLayer)13);
            Duration(levelBase, "levelCompletePSPrefab", 2f);
            return levelBase;
        }

        /// <summary>Puts a trigger collider on the object, on the given layer, at the local position.</summary>
        private static void Place(GameObject go, Vector3 at, CollisionLayer layer)
        {
            go.transform.localPosition = at;
            go.layer = (int)layer;
            go.AddComponent<Collider>().isTrigger = true;
        }

        /// <summary>How long a particle prefab of the component plays.</summary>
        private static void Duration(Component owner, string field, float seconds)
        {
            GameObject prefab = (GameObject)owner.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(owner);
            ParticleSystem.MainModule main = prefab.GetComponent<ParticleSystem>().main;
            main.duration = seconds;
        }
    }
}
