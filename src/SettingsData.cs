/// <summary>
/// Input, camera, music, effects and quality modes held as one serializable record.
/// </summary>
[System.Serializable()]
public class SettingsData
{
	public InputMode inputMode;
	public CameraMode cameraMode;
	public AudioMode musicMode;
	public AudioMode sfxsMode;
	public QualityLevel qualityLevel;

	public SettingsData()
	{
	}
}
