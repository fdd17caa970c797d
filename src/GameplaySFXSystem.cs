/*
 * Drives gameplay sound effects from per-frame state. Play starts the vehicle clip and records its
 * starting pitch, and Update, given the play, vehicle and cop list, bends that pitch with speed,
 * repeats a warning clip while one life remains and sounds a siren when cops come into camera
 * view. Stop silences the vehicle layer and puts the recorded pitch back. All timing state is
 * static and shared, and Play must run first so the base pitch is set.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameplaySFXSystem
{
    const int ONE_LIFE_SECS = 2;
    static float lastOneLifeSFXPlayTime = 0;
    private const float PLAYER_ACTIVE_PITCH_RATIO = 0.5f;
    static float initialPlayerActivePitch;
    const int POLICE_SIREN_SECS = 8;
    static float lastPoliceSirenSFXPlayTime;
    static bool noCops;

    #region Public methods

    public static void Play()
    {
        SingletonMonoBehaviour<AudioSystem>.Instance.PlayAudioClip("PlayerActive", AudioLayer.Vehicle, false);
        initialPlayerActivePitch = SingletonMonoBehaviour<AudioSystem>.Instance.GetAudioSourceController(AudioLayer.Vehicle).Pitch;
    }

    public static void Update(Play play, VehicleMovementBehaviour vehicleMovementBehaviour, List<GameObject> cops)
    {
        OneLifeSFX(play.lives);
        PlayerActiveSFX(vehicleMovementBehaviour);
        PoliceSirenSFX(cops);
    }

    public static void Stop()
    {
        SingletonMonoBehaviour<AudioSystem>.Instance.StopAudioLayer(AudioLayer.Vehicle);
        SingletonMonoBehaviour<AudioSystem>.Instance.GetAudioSourceController(AudioLayer.Vehicle).SetPitch(initialPlayerActivePitch);
    }

    #endregion

    #region Private methods

    static void OneLifeSFX(Stat lives)
    {
        // A zero time means the timer has not started, so the first call only stamps the clock and
        // the warning waits more than two seconds before it can sound.
        if(lastOneLifeSFXPlayTime == 0)
        {
            lastOneLifeSFXPlayTime = Time.time;
        }

        // While lives stay at 1, the clip repeats about every two seconds. For example, after a
        // play at 10.0 s the next one comes on the first frame after 12.0 s.
        if(lives.value == 1 && lastOneLifeSFXPlayTime + ONE_LIFE_SECS < Time.time)
        {
            SingletonMonoBehaviour<AudioSystem>.Instance.PlayAudioClip("OneLife", AudioLayer.Gameplay, false);
            lastOneLifeSFXPlayTime = Time.time;
        }
    }
    
    static void PlayerActiveSFX(VehicleMovementBehaviour vehicleMovementBehaviour)
    {
        // Pitch rises linearly with the speed fraction. With a base of 1.0 and speed 15 of a
        // maximum 30, the pitch is 1.0 + 0.5 × 0.5 = 1.25, and full speed adds 0.5.
        var audioPitch = initialPlayerActivePitch + ((vehicleMovementBehaviour.Speed / vehicleMovementBehaviour.realMaxSpeed) * PLAYER_ACTIVE_PITCH_RATIO);
        SingletonMonoBehaviour<AudioSystem>.Instance.GetAudioSourceController(AudioLayer.Vehicle).SetPitch(audioPitch);
    }

    static void PoliceSirenSFX(List<GameObject> cops)
    {
        var isAnyCopVisible = IsAnyCopVisible(cops);

        // The siren rearms only after cops leave view, at least two seconds after it last sounded,
        // so it sounds on a new sighting rather than every frame they stay visible.
        if(!isAnyCopVisible && lastPoliceSirenSFXPlayTime + ONE_LIFE_SECS < Time.time)
        {
            noCops = true;
        }

        // A sighting needs the rearm flag and more than eight seconds since the last siren, so new
        // sightings inside that window stay silent.
        if(isAnyCopVisible && noCops && lastPoliceSirenSFXPlayTime + POLICE_SIREN_SECS < Time.time)
        {
            SingletonMonoBehaviour<AudioSystem>.Instance.PlayAudioClip("PoliceSiren", AudioLayer.UI, false);
            noCops = false;
            lastPoliceSirenSFXPlayTime = Time.time;
        }
    }

    static bool IsAnyCopVisible(List<GameObject> cops)
    {
        // An empty list gives false.
        return cops.Any(cop => CameraController.Instance.IsVisible(cop.transform.position));
    }

    #endregion
}
