/*
 * Lays out 3D pet models in a row for a page scroller. Load instantiates each pet not already
 * under ObjectRoot, places it ItemDistance apart and adds a name label. A pet the user does not
 * own also gets an unlock-level comment and a key model. Load then sets the scroll range, snaps
 * through base.OnEndDrag and updates the page indicator. On_Grid and Off_Grid show or hide the row
 * together with ClosedBlock.
 */
using System.Collections.Generic;
using UnityBase.Pattern;
using UnityEngine;
using UnityBase.Resource;
using UnityBase.UI;

public class SelectPet3DScroll : Base3DPageScroll 
{
	[SerializeField]
	TextMesh NameText;

	[SerializeField]
	GameObject Comment;

	[SerializeField]
	GameObject ClosedBlock;

	[SerializeField]
	GameObject Key;

	List<int> LevelLimit = new List<int>() { 3, 5, 6, 7,8,9,10 };

	public override void Load<T>(T m_loadData)
	{
		List<PetData> _data = m_loadData as List<PetData>;

		// Levels still above the user's level, in list order. Example: at LV 5 this is {6, 7, 8,
		// 9, 10}.
		List<int> LevelLock = LevelLimit.FindAll(m => m > GlobalData._Instance.userdata.LV);

		// Advances once per unowned pet, so the nth unowned pet shows the nth remaining level.
		// Example: at LV 5 the third unowned pet shows 8.
		int LevelLockCount = 0;
		for(int i = 0; i < _data.Count; i ++)
		{
			// A pet whose name is already under ObjectRoot is skipped, so a repeat Load adds no
			// duplicates. Its position still comes from its index i.
			if (ObjectRoot.transform.Find(_data[i].ObjectName) == null)
			{
				GameObject model = ResourceManager._Instance.Load<GameObject>("Pet", _data[i].ObjectName);

				GameObject clone = GameObject.Instantiate<GameObject>(model);
				clone.transform.SetParent(ObjectRoot);

				clone.transform.localScale = Vector3.one;
				clone.transform.localPosition = new Vector3(i * ItemDistance, 0, 0);
				clone.transform.localRotation =Quaternion.Euler(Vector3.up * 180);

				clone.gameObject.name = _data[i].ObjectName;

				if (NameText != null)
				{
					GameObject text = GameObject.Instantiate<GameObject>(NameText.gameObject);
					text.transform.SetParent(clone.transform);

					text.transform.localPosition = new Vector3(0, 3.15f, 0);
					text.transform.localRotation = Quaternion.Euler(Vector3.up * 180);

					text.GetComponent<TextMesh>().text = _data[i].Name;
				}

				clone.GetComponent<PetModel>().LoadTexture(_data[i].Type,!_data[i].IsHave);
				

				if (Comment != null && _data[i].IsHave == false)
				{
					GameObject comment = GameObject.Instantiate<GameObject>(Comment.gameObject);
					comment.transform.SetParent(clone.transform);

					comment.transform.localPosition = new Vector3(0, 3.15f, 0.1f);
					comment.transform.localRotation = Quaternion.Euler(Vector3.up * 180);

					TextMesh Name = comment.transform.Find("Name").GetComponent<TextMesh>();

					TextMesh CommentText = comment.transform.Find("Comment").GetComponent<TextMesh>();

					Name.text = _data[i].Name;
					// Pets past the last locked level left get no level line.
					if (LevelLockCount < LevelLock.Count)
					{
						CommentText.text = string.Format("{0} LV 획득 가능",LevelLock[LevelLockCount]);
					}
					LevelLockCount += 1;

					GameObject key = GameObject.Instantiate<GameObject>(Key.gameObject);

					key.transform.SetParent(clone.transform);

					key.transform.localPosition = new Vector3(0f, 0, 1.3f);
					key.transform.localRotation = Quaternion.Euler(Vector3.zero);

				}
			}
		}

		// The last pet's offset. Example: 4 pets with ItemDistance 2 give 6.
		MaxDistance = (_data.Count - 1) * ItemDistance;

		base.OnEndDrag();


		if (IndicatorControll != null)
		{
			IndicatorControll.setNumberOfPages(ObjectRoot.childCount);

			IndicatorControll.SetCurrentPage(NowPageIndex);
		}

		
	}

	public void On_Grid()
	{
		ObjectRoot.gameObject.SetActive(true);

		if(ClosedBlock != null)
		{
			ClosedBlock.gameObject.SetActive(true);
		}
	}

	public void Off_Grid()
	{
		ObjectRoot.gameObject.SetActive(false);

		if (ClosedBlock != null)
		{
			ClosedBlock.gameObject.SetActive(false);
		}
	}

	public GameObject GetSelectObject()
	{
		// Returns the child of ObjectRoot at _SelectIndex.
		return ObjectRoot.transform.GetChild(_SelectIndex).gameObject;
	}

	

}
