/*
 * Scales the RectTransform from StartScale to EndScale over MoveTIme seconds, starting after
 * StartDelayTIme, then repeats. With PingPong, each pass swaps direction.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;

public class UISpriteScaleAnimation : MonoBehaviour
{


	[SerializeField]
	private float StartDelayTIme;

	[SerializeField]
	private float MoveTIme;

	[SerializeField]
	private Vector3 StartScale, EndScale;

	[SerializeField]
	private bool PingPong;



	RectTransform RectTransform;

	/// <summary>
	/// Looks up the RectTransform on first use and caches it.
	/// </summary>
	public RectTransform _RectTransform
	{
		get
		{
			if (RectTransform == null)
			{
				RectTransform = GetComponent<RectTransform>();
			}

			return RectTransform;
		}

	}
	float ClampValue;

	bool isPlay = false;

	bool ReverseState = false;


	public IEnumerator Start()
	{
		yield return new WaitForSeconds(StartDelayTIme);


		isPlay = true;

	}

	public void LateUpdate()
	{


		if (isPlay)
		{

			// Progress of one pass. Example: MoveTIme 0.5 and 0.1 s frames add 0.2 each, so a pass
			// takes five frames before it resets and, with PingPong, reverses.
			ClampValue += Time.deltaTime / MoveTIme;
			if (ReverseState)
			{
				_RectTransform.localScale = Vector3.Lerp(EndScale, StartScale, Mathf.Clamp01(ClampValue));
			}
			else
			{
				_RectTransform.localScale = Vector3.Lerp(StartScale, EndScale, Mathf.Clamp01(ClampValue));
			}

			if (ClampValue >= 1f)
			{

				ClampValue = 0;

				if (PingPong)
				{
					ReverseState = !ReverseState;
				}
			}
		}


	}



}
