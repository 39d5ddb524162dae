/*
 * Pages user items into groups of ItemMaxCount, one background object per page. Backgrounds and
 * items are taken from ItemBackPool and ItemPool before new ones are created, and ClearChildItem
 * returns them to those pools. Clicking an item sends a change request, reloads user data,
 * refreshes the pet room or the costume, and then raises On_Click_btn_Item. Each created item is
 * subscribed to that event.
 */
using System.Collections.Generic;
using UnityBase.Pattern;
using UnityEngine;
using UnityBase.UI;
using UnityEngine.UI;
using UnityBase.Resource;
using System;

public class UserItemPageScroll : BasePageScroll{

	[SerializeField]
	private int ItemMaxCount = 3;

	[SerializeField]
	private GameObject BaseGroupItem; // 아이템 3개를 담는 백그라운드

	[SerializeField]
	private Transform ItemPool;

	[SerializeField]
	private Transform ItemBackPool;


	public event Action<int, string> On_Click_btn_Item = delegate { };


	public void InitPosition()
	{
		
		// Scrolls the content back to x 0 and keeps its y.
		scrollRect.content.anchoredPosition = new Vector2(0, scrollRect.content.anchoredPosition.y);
	}


	public override void LoadData<T>(T DataList)
	{
		base.Init();

		List<UserItemData> _dataList = DataList as List<UserItemData>;
		BaseScrollItem.gameObject.SetActive(false);

		// Example: 7 items with ItemMaxCount 3 give 2 full pages and 1 partial page, so there are
		// 3 pages and the last one holds 1 item.
		int lastPageItemCount = _dataList.Count % ItemMaxCount;

		int fullPageCount = _dataList.Count / ItemMaxCount;
		int partPageCount = (_dataList.Count % ItemMaxCount == 0)? 0:1;
		int pageCount = fullPageCount + partPageCount;


		for (int i = 0; i < pageCount; i++)
		{
			GameObject BackGround = null;
			

			// Child 0 is taken because reparenting removes it from the pool, so the next page
			// finds the next child.
			if (ItemBackPool.transform.childCount > 0)
			{
				BackGround = ItemBackPool.transform.GetChild(0).gameObject;
				
			}
			else
			{
				BackGround = CreateBackGround();

			}
			int itemct = ItemMaxCount;
			if(pageCount -1 == i)
			{
				if (lastPageItemCount == 0)
				{
					itemct = ItemMaxCount;
				}
				else
				{
					itemct = lastPageItemCount;
				}
			}

			for (int j = 0; j < itemct; j++)
			{
				int dataIndex = i * ItemMaxCount + j;

				GameObject item = null;

				if (ItemPool.transform.childCount > 0)
				{
					item = ItemPool.transform.GetChild(0).gameObject;
					
				}
				else
				{
					// Pooled and new items alike get their data from SetData just below.
					item = CreateItem(_dataList[dataIndex]);

				}
				item.transform.SetParent(BackGround.transform);

				item.GetComponent<UserItemScrollItem>().SetData(_dataList[dataIndex]);
			}


			BackGround.transform.SetParent(grid.transform);
			BackGround.gameObject.SetActive(true);
		}

		if (IndicatorControll != null)
		{
			IndicatorControll.setNumberOfPages(grid.transform.childCount);

			IndicatorControll.SetCurrentPage(0);

		}
		UpdateView();

	}

	GameObject CreateBackGround()
	{
		GameObject GroupItem = GameObject.Instantiate<GameObject>(BaseGroupItem);

		GridLayoutGroup grid = GroupItem.GetComponent<GridLayoutGroup>();

		grid.cellSize = UIManager.GetResoulutionVector2(grid.cellSize);
		grid.spacing = UIManager.GetResoulutionVector2(grid.spacing);

		return GroupItem;
	}

	GameObject CreateItem(UserItemData data)
	{
		GameObject ScrollItem = GameObject.Instantiate<GameObject>(BaseScrollItem);


		UserItemScrollItem item = ScrollItem.GetComponent<UserItemScrollItem>();


		// Subscriptions are made only when an item is instantiated, so pooled items keep them
		// across reloads.
		On_Click_btn_Item += item.ChangeData;
		item.On_Click_btn_Item += ClickItem;
		ScrollItem.SetActive(true);

		return ScrollItem;
	}


	public void ClearChildItem()
	{
		// The count is read before the loop, and child 0 is taken each time because SetParent
		// removes it from the grid. Items go back to ItemPool before their group goes to
		// ItemBackPool.
		int Count = grid.transform.childCount;

		for(int i = 0; i < Count ; i++)
		{
			Transform group = grid.transform.GetChild(0);

			int itemCount = group.childCount;

			for (int j = 0; j < itemCount; j ++)
			{
				Transform item = group.transform.GetChild(0);

				item.SetParent(ItemPool);
			}

			group.SetParent(ItemBackPool);
			
		}
		

	}

	void ClickItem(int m_Type ,string m_ID)
	{

		// Types 100 and above go through ChangeCapendery and reinitialize the pet room. Lower
		// types go through ChangeCostume and refresh the cat costume. Both reload user data first.
		if (m_Type >= 100){

			SingletonObject<TNNetworkUtil>._Instance.ChangeCapendery(m_ID, delegate ()
			{
				SingletonObject<TNNetworkUtil>._Instance.GetUserData(true, () =>
				{
					PetRoomControll._Instance.Init();
					On_Click_btn_Item(m_Type, m_ID);
				});
			});
		}
		else
		{
			SingletonObject<TNNetworkUtil>._Instance.ChangeCostume(m_ID, delegate ()
			{
				SingletonObject<TNNetworkUtil>._Instance.GetUserData(true, () =>
				{
					PetControll._Instance.SetCatCostume();
					On_Click_btn_Item(m_Type, m_ID);
				});
			});
		}
	}
}
