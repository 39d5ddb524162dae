/*
 * On click, stores the serialized flag as 1 or 0 under IS_MAPBOX_TELEMETRY_ENABLED and writes
 * PlayerPrefs to disk at once.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Mapbox.Unity.Utilities
{
	[RequireComponent(typeof(Button))]
	public class TelemetryConfigurationButton : MonoBehaviour
	{
		[SerializeField]
		private bool _booleanValue;

		private void Awake()
		{
			this.GetComponent<Button>().onClick.AddListener(SetPlayerPref);
		}

		private void SetPlayerPref()
		{
			PlayerPrefs.SetInt("IS_MAPBOX_TELEMETRY_ENABLED", _booleanValue == true ? 1 : 0);
	    	PlayerPrefs.Save();
		}
	}
}
