/*
 * Bundles a target pose, a duration and a DOTween ease for one camera move, plus a completion
 * callback that stays null with the three-argument constructor.
 */
using DG.Tweening;
using System;

public class CameraMovement
{
    public Pose pose;
    public float time;
    public Ease ease;
    public Action onComplete;

    public CameraMovement(Pose pose, float time, Ease ease) 
    {
        this.pose = pose;
        this.time = time;
        this.ease = ease;
    }

    public CameraMovement(Pose pose, float time, Ease ease, Action onComplete) : this(pose, time, ease) 
    {
        this.onComplete = onComplete;
    }
}
