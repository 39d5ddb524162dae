/*
 * Fades the Image from full alpha to transparent over MoveTIme seconds, starting after
 * StartDelayTIme, and repeats. RGB stays at the color read in Start. Example: MoveTIme 2 and 0.5 s
 * elapsed give alpha 0.75; at 2 s the timer resets and alpha jumps back to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;

public class UISpriteAlphaAnimation : MonoBehaviour
{


	[SerializeField]
	private float StartDelayTIme;

	[SerializeField]
	private float MoveTIme;

	private float ClampValue;

	private bool isPlay = false;

	private bool ReverseState = false;

	Image SpriteImage;

	Color ImageColor;

	

	public IEnumerator Start()
	{
		SpriteImage = GetComponent<Image>();

		ImageColor = SpriteImage.color;

		yield return new WaitForSeconds(StartDelayTIme);


		isPlay = true;

	}

	public void LateUpdate()
	{


		if (isPlay)
		{

			ClampValue += Time.deltaTime;

			SpriteImage.color = new Color(ImageColor.r, ImageColor.g, ImageColor.b, Mathf.Clamp01(1f - Mathf.Clamp01(ClampValue / MoveTIme)));

			if (ClampValue >= MoveTIme)
			{

				ClampValue = 0;
			}

		}
	}

	

	



}
