/*
 * Shows a pet's sprite: SetData casts its argument to PetData and loads the sprite named
 * ObjectName from the "Pet" group.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityBase.Pattern;
using UnityBase.Resource;


public class PetSelectScrollItem : ScrollViewItem
{

	Image Image;



	protected override void Init()
	{
		if (!InitState)
		{
			InitState = true;

			Image = this.GetComponent<Image>();
		}
	}

	public override void SetData<T>(T data)
	{
		Init();

		PetData _data = data as PetData;


		Image.sprite = ResourceManager._Instance.Load<Sprite>("Pet", _data.ObjectName);


	}




}
