using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// Cycles the sprites in SpriteList on the attached Image, waiting FrameTimeDelay per frame and
/// LoopDelayTIme extra after the last frame.
/// </summary>
[RequireComponent(typeof(Image))]
public class UISpriteAnimation : MonoBehaviour
{
	public List<Sprite> SpriteList = new List<Sprite>();
	Image SpriteAnimator;

	public bool AwakeStart;

	public bool isLoop; // 현재는 루프만 지원함

	public float FrameTimeDelay = 0.1f;
	public float LoopDelayTIme = 0.1f;



	public event Action On_AnimationEnd = delegate { };
	

	public void Start()
	{
		SpriteAnimator = GetComponent<Image>();
		// Plays on start only when AwakeStart is set. An empty list would make the modulo below
		// divide by zero, so nothing plays.
		if (AwakeStart && SpriteList.Count > 0)
		{
			StartCoroutine(AnimationPlay());
		}
	}

	public void PlayAnimation()
	{
		if (SpriteList.Count > 0)
		{
			StartCoroutine(AnimationPlay());
		}
		else
		{
			Debug.LogError("재생 가능한 Sprite List가 존재 하지 않습니다.");
		}
	}




	IEnumerator AnimationPlay()
	{
		int i = 0;

		do
		{
			SpriteAnimator.sprite = SpriteList[i];

			yield return new WaitForSeconds(FrameTimeDelay);

			// Wraps to zero after the last sprite; with 4 sprites the index runs 0,1,2,3,0.
			i = (i + 1) % SpriteList.Count;

			if (i == 0)
			{
				yield return new WaitForSeconds(LoopDelayTIme);
			}


		} while (isLoop || i != 0);

		// Only reached when isLoop is false, after one full pass.
		On_AnimationEnd();
	}
}
