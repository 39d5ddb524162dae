/*
 * Base for scroll list items; subclasses guard Init with InitState.
 */
using UnityEngine;


public abstract class ScrollViewItem : MonoBehaviour 
{

	protected bool InitState = false;

	


	protected abstract void Init();

	public abstract void SetData<T>(T data);

	

}
