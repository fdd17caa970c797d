/*
 * A serializable settings record for automatic quality selection: whether to stop after a manual
 * quality change, start quality levels for builds and the editor, and a framerate threshold with a
 * downgrade delay.
 */
using UnityEngine;

namespace net.evtanex.AutoQualityChooser
{
	[System.Serializable]
	public class AutoQualityChooserSettings
	{
		public bool disableAfterManualQualityChange = true;

		public int startQuality = -1;
		public int startQualityInUnityEditor = -1;


		public float minAcceptableFramerate = 20;
		public int timeBeforeQualityDowngrade = 5;
	}
}
