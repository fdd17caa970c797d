/*
 * Camera behaviours run as states on the GameObject that holds the CameraController. BaseState
 * caches that controller, its camera and a child Animator in Awake, and exposes the controller's
 * target and current pose. FollowState and GarageState snap to the target plus a fixed offset on
 * Enter and then ease toward it every LatePlay. StaticState puts the camera at the controller's
 * current pose with a narrower view and a shorter far plane, and puts both back on Exit.
 */
using UnityEngine;

namespace CameraStates
{
    public class BaseState : State
    {
        protected CameraController cameraController;

        protected Camera cam;
        protected Animator anim;

        protected Transform target => cameraController.target;
        protected Pose currentPose => cameraController.currentPose;

        public BaseState() { }

        private void Awake()
        {
            anim = GetComponentInChildren<Animator>();
            cameraController = GetComponent<CameraController>();
            // cam comes from the controller, so this needs a CameraController on the same
            // GameObject; without one, this line throws.
            cam = cameraController.cam;
        }

        public override void Enter()
        {
            base.Enter();
        }

        public override void Exit()
        {
            base.Exit();
        }
    }

    public class FollowState : BaseState
    {
        /// <summary>
        /// rotation is read as Euler degrees, and position is added to the target's world position.
        /// </summary>
        public Pose offsetPose = new Pose(new Vector3(60f, 0f, 0f), new Vector3(0, 30, -18));
        public float speed = 6f;

        public FollowState() { }

        public override void Enter()
        {
            base.Enter();

            transform.rotation = Quaternion.Euler(offsetPose.rotation);
            transform.position = new Vector3(target.position.x, target.position.y, target.position.z) + offsetPose.position;
        }

        public override void LatePlay()
        {
            transform.rotation = Quaternion.Euler(offsetPose.rotation);
            // Lerp with t = speed * deltaTime covers a share of the remaining gap each frame (6 ×
            // 0.016 ≈ 0.1 at 60 fps), so the camera trails the target and settles gradually; if t
            // goes past 1, Lerp clamps it and the camera snaps.
            transform.position = Vector3.Lerp(transform.position, new Vector3(target.position.x, target.position.y, target.position.z) + offsetPose.position, speed * Time.deltaTime);
        }
    }

    public class GarageState : BaseState
    {
        public Pose offsetPose = new Pose(new Vector3(60f, 0f, 0f), new Vector3(0, 30, -18));
        public float speed = 6f;

        public GarageState() { }

        public override void Enter()
        {
            base.Enter();

            transform.rotation = Quaternion.Euler(offsetPose.rotation);
            transform.position = new Vector3(target.position.x, target.position.y, target.position.z) + offsetPose.position;
        }

        public override void LatePlay()
        {
            transform.rotation = Quaternion.Euler(offsetPose.rotation);
            transform.position = Vector3.Lerp(transform.position, new Vector3(target.position.x, target.position.y, target.position.z) + offsetPose.position, speed * Time.deltaTime);
        }
    }

    public class StaticState : BaseState
    {
        private float initialFOV;
        private float initialFCP;

        public StaticState() { }

        public override void Enter()
        {
            base.Enter();

            // The values are saved on every Enter, so Exit restores whatever was set before this
            // state, not a fixed default.
            initialFOV = cam.fieldOfView;
            initialFCP = cam.farClipPlane;

            cam.fieldOfView = 40f;
            cam.farClipPlane = 200f;

            transform.position = currentPose.position;
            transform.rotation = Quaternion.Euler(currentPose.rotation);
        }

        public override void Exit()
        {
            base.Exit();

            cam.fieldOfView = initialFOV;
            cam.farClipPlane = initialFCP;
        }
    }

}
