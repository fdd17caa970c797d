/*
 * Lets the player set music, sound effects and graphics quality through three toggle groups. Init
 * wires the groups to handlers that store audio modes in Config settings and mute or unmute
 * AudioSystem, or set the Unity quality level. Init(Action) stores the hide callback and reapplies
 * the saved audio modes; Show syncs the toggles with the stored state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SettingsPanelController : BaseMonoBehaviour
{
    [Header("SettingsScreenController")]
    [SerializeField] private ToggleGroupController musicToggleGroupController;
    [SerializeField] private ToggleGroupController sfxsToggleGroupController;
    [SerializeField] private ToggleGroupController qualityToggleGroupController;
    [SerializeField] private Button returnButton;

    private Action OnHide;

    public override void Init()
    {
        base.Init();

        musicToggleGroupController.Init(index => { OnMusicToggleGroupClickEvent(index); });
        sfxsToggleGroupController.Init(index => { OnSFXToggleGroupClickEvent(index); });
        qualityToggleGroupController.Init(index => { OnQualityToggleGroupClickEvent(index); });
        returnButton.onClick.AddListener(Hide);
    }

    /// <summary>
    /// Reapplies only music and sound; quality is read from QualitySettings in Show rather than
    /// stored here.
    /// </summary>
    public void Init(Action OnHide)
    {
        this.OnHide = OnHide;

        OnMusicToggleGroupClickEvent((int)Config.Instance.settingsData.musicMode);

        OnSFXToggleGroupClickEvent((int)Config.Instance.settingsData.sfxsMode);
    }

    public override void Show()
    {
        base.Show();

        musicToggleGroupController.Show((int)Config.Instance.settingsData.musicMode);

        sfxsToggleGroupController.Show((int)Config.Instance.settingsData.sfxsMode);

        qualityToggleGroupController.Show(QualitySettings.GetQualityLevel());
    }

    public override void Hide()
    {
        base.Hide();

        if(this.OnHide != null)
        {
            OnHide();
        }
    }

    public void OnMusicToggleGroupClickEvent(int index)
    {
        // The index is cast to AudioMode; a value other than Off or On is stored without muting or
        // unmuting anything.
        Config.Instance.settingsData.musicMode = (AudioMode)index;

        if (Config.Instance.settingsData.musicMode == AudioMode.Off)
        {
            SingletonMonoBehaviour<AudioSystem>.Instance.MuteMusic();
        }

        if (Config.Instance.settingsData.musicMode == AudioMode.On)
        {
            SingletonMonoBehaviour<AudioSystem>.Instance.UnMuteMusic();
        }
    }

    public void OnSFXToggleGroupClickEvent(int index)
    {
        Config.Instance.settingsData.sfxsMode = (AudioMode)index;

        if (Config.Instance.settingsData.sfxsMode == AudioMode.Off)
        {
            SingletonMonoBehaviour<AudioSystem>.Instance.MuteSFX();
        }

        if (Config.Instance.settingsData.sfxsMode == AudioMode.On)
        {
            SingletonMonoBehaviour<AudioSystem>.Instance.UnMuteSFX();
        }
    }

    public void OnQualityToggleGroupClickEvent(int value)
    {
        // The index is a position in the project's quality level list, matching what Show passes
        // from GetQualityLevel.
        QualitySettings.SetQualityLevel(value);
    }
}
