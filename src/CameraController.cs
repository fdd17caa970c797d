/*
 * Moves and frames one scene camera through a lazily cached static Instance. The state-switching
 * methods store a pose or target, then change camera state through the inherited state machine.
 * MoveTo tweens position and rotation together, and IsVisible tests a world point against the
 * viewport.
 */
using DG.Tweening;
using UnityEngine;

public class CameraController : StateMachine
{
    public Camera cam;
    public Transform target;
    public Pose currentPose;

    static CameraController instance;
    public static CameraController Instance {
        get {
            if (instance == null)
            {
                // The result is cached after the first lookup; if cam was never assigned, the
                // Camera on the same GameObject is used instead.
                instance = FindObjectOfType<CameraController>();

                if (instance.cam == null)
                {
                    instance.cam = instance.GetComponent<Camera>();
                }
            }
              
            return instance;
        }
    }

    public void ToStaticState(Pose pose)
    {
        currentPose = pose;
        ChangeState<CameraStates.StaticState>();
    }

    public void ToStaticState(Transform point)
    {
        // currentPose is set before ChangeState, so it already holds the point's pose when the
        // state change runs.
        currentPose = new Pose(point);
        ChangeState<CameraStates.StaticState>();
    }

    public void ToGarageState(Transform target)
    {
        SetTarget(target);
        ChangeState<CameraStates.GarageState>();
    }

    public void ToFollowState(Transform target)
    {
        SetTarget(target);
        ChangeState<CameraStates.FollowState>();
    }

    public void SetPosition(Transform transform)
    {
        // The parameter shadows the component's own transform, so base.transform is needed here;
        // only position is copied, not rotation.
        base.transform.position = transform.position;
    }

    public void SetTarget(Transform target)
    {
        this.target = target;
    }

    public void MoveTo(CameraMovement cameraMovement)
    {
        // Records the starting pose, not the destination.
        currentPose = new Pose(transform);

        transform.DORotate(cameraMovement.pose.rotation, cameraMovement.time).SetEase(cameraMovement.ease);
        // Both tweens share the movement's time and ease, but only the move tween carries the
        // optional onComplete callback.
        transform.DOMove(cameraMovement.pose.position, cameraMovement.time).SetEase(cameraMovement.ease).OnComplete(() => { if (cameraMovement.onComplete != null) cameraMovement.onComplete(); });
    }

    public bool IsVisible(Vector3 position)
    {
        Vector3 viewportPoint = cam.WorldToViewportPoint(position);

        // The point must be in front of the camera (z > 0) and inside the central 80% of the
        // viewport; for example, viewport (0.05, 0.5, 10) fails on x.
        return (viewportPoint.x > 0.1f && viewportPoint.x < 0.9f && viewportPoint.y > 0.1f && viewportPoint.y < 0.9f && viewportPoint.z > 0);
    }
}
