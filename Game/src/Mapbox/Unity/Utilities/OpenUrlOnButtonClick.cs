/*
 * Opens the serialized URL whenever the Button on the same object is clicked.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Mapbox.Unity.Utilities
{
	[RequireComponent(typeof(Button))]
	public class OpenUrlOnButtonClick : MonoBehaviour
	{
		[SerializeField]
		private string _url;

		private void Awake()
		{
			this.GetComponent<Button>().onClick.AddListener(VisitUrl);
		}

		private void VisitUrl()
		{
			Application.OpenURL(_url);
		}
	}
}
