/*
 * Turns this object about its Z axis by Speed degrees each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UISpriteRotationAnimation : MonoBehaviour
{

	[SerializeField]
	private float Speed;
	
	
	public void Update()
	{ 

		transform.Rotate(Vector3.forward, Speed);
		
	}


}
