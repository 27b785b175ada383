/*
 * Drives a sliding carousel of GameObjects laid out at spacing intervals under parentPanel. A
 * click-drag past swipeThreshold, or SlideLeft and SlideRight, moves a target offset one step, and
 * FixedUpdate eases the panel toward it. The template-based Instantiate fills items through
 * IListItem.SetData; with recycle on, a small ring of templates is repositioned and refilled as
 * the shown index moves, while the prebuilt overload relies on EnableItems to keep only the shown
 * item and its neighbours active. Next and previous buttons are hidden at either end.
 */
using UnityEngine;

public class ItemList : MonoBehaviour {

	public GameObject parentPanel;
	public GameObject[] items;
	public float spacing;
	
	public bool vertical;
	
	public bool instantateOnStart;
	
	public float yOffset;
	public float xOffset;
	
	public bool recycle;
	
	public object[] listData;
	
	float currentOffset;
	/// <summary>
	/// Offset runs from minOffset = -(count - 1) * spacing up to maxOffset 0; 5 entries with
	/// spacing 300 give -1200..0, with shownItem 2 at -600.
	/// </summary>
	float maxOffset;
	float minOffset;
	
	//Current model
	int shownItem;
	
	//Current template 
	int shownTemplate;

	public GameObject nextButton;
	public GameObject previousButton;
	
	public float scrollSpeed = 5;
	public int swipeThreshold = 100;
	
	Vector2 touchDown;
	Vector2 touchUp;
	
	public float movementSpeed = 10f;

	public int recycleCount = 3;
	
	// Use this for initialization
	void Start () {	
		
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0))
		{
			touchDown = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			touchUp = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			CalculateMove();
		}
	}
	
	void FixedUpdate()
	{
		Vector3 newPosition = new Vector3(currentOffset, parentPanel.transform.localPosition.y, 
											parentPanel.transform.localPosition.z);
		
		if(vertical)
		{
			newPosition = new Vector3(parentPanel.transform.localPosition.x, 
										currentOffset, 
										parentPanel.transform.localPosition.z);
		}
		
		// Eases rather than snaps: each tick covers scrollSpeed * deltaTime of the remaining
		// distance, 10% with speed 5 and a 0.02 step.
		parentPanel.transform.localPosition = 
		Vector3.Lerp(parentPanel.transform.localPosition,  
			newPosition, scrollSpeed * Time.deltaTime);
			
	}
	
	public void Instantiate(GameObject itemTemplatePrefab, object[] dataItems)
	{
		Instantiate(itemTemplatePrefab, dataItems, false);
	}

	public void Instantiate(GameObject itemTemplatePrefab, object[] dataItems, bool refresh)
	{
		if(refresh)
		{
			listData = dataItems;
			
			// Refresh keeps position and templates, only rewriting the shown template's two ring
			// neighbours with the entries beside shownItem; neighbours past either end of the data
			// are left untouched.
			int leftPoint = shownTemplate - 1;
			int rightPoint = shownTemplate + 1;
			
			if(leftPoint < 0)
			{
				leftPoint = items.Length - 1;
			}
			
			if(rightPoint == items.Length)
			{
				rightPoint = 0;
			}
			
			//Find next left and right index in datalist
			if(shownItem - 1 > -1)
			{
				((IListItem)items[leftPoint].GetComponent(typeof(IListItem))).SetData(listData[shownItem - 1]);
			}
			
			if(shownItem + 1 < listData.Length)
			{
				((IListItem)items[rightPoint].GetComponent(typeof(IListItem))).SetData(listData[shownItem + 1]);
			}
			
		}
		else
		{
			//Clean up
			foreach(GameObject item in items)
			{
				Destroy (item);
			}

			// Makes recycleCount slots, or fewer when there are fewer data items, and fills them all.
			items = new GameObject[Mathf.Min(recycleCount, dataItems.Length)];
			
			listData = dataItems;
			
			//Recycled items
			if(items[0] == null)
			{
				// The new array's slots are all null, so one template is created per slot here.
				for(int j = 0; j < recycleCount && j < dataItems.Length; j++)
				{
					items[j] = (GameObject)Instantiate(itemTemplatePrefab);
				}
			}
			
			for(int x = 0; x < recycleCount && x < dataItems.Length; x++)
			{
				((IListItem)items[x].GetComponent(typeof(IListItem))).SetData(dataItems[x]);
			}
			
			float offset = 0f;
			for(int i = 0; i < items.Length; i++)
			{
				if(items[i] == null)
				{
					Debug.Log ("ITEM NULL");
				}
				
				GameObject item = items[i];
				
				item.transform.parent = parentPanel.transform;
				
				Vector3 newPos = new Vector3(offset, yOffset, 0);
				
				if(vertical)
				{
					newPos = new Vector3(xOffset, offset, 0);
				}
				
				item.transform.localPosition = newPos;
				item.transform.localScale = new Vector3(1, 1, 1);
				
				offset += spacing;
			}
			
			//Setup checks
			maxOffset = 0f;
			// The range spans every data entry, not just the templates, so scrolling goes on past
			// the last template while recycling supplies content.
			minOffset = -((dataItems.Length - 1) * spacing);
			currentOffset = 0f;
			shownItem = 0;
			shownTemplate = 0;
		
		}
		
		((IListItem)items[shownTemplate].GetComponent(typeof(IListItem))).IsActive();
		
		if(nextButton != null)
		{
			nextButton.SetActive(!(currentOffset == minOffset));
		}
		
		if(previousButton != null)
		{
			previousButton.SetActive(!(currentOffset == maxOffset));
		}
	}
	
	//Replaces Instantiate with pre built objects
	public void Instantiate(GameObject[] items)
	{
		// Previous items are deactivated rather than destroyed; shownTemplate is not reset here.
		if(this.items != null)
		{
			for(int i = 0; i < this.items.Length; i++)
			{
				this.items[i].SetActive(false);
			}
		}
		
		this.items = items;
		
		float offset = 0f;
		foreach(GameObject item in items)
		{
			item.transform.parent = parentPanel.transform;
			
			Vector3 newPos = new Vector3(offset, yOffset, 0);
			
			if(vertical)
			{
				newPos = new Vector3(xOffset, offset, 0);
			}
			
			item.transform.localPosition = newPos;
			item.transform.localScale = new Vector3(1, 1, 1);
			
			offset += spacing;
		}
		
		//Setup checks
		maxOffset = 0f;
		minOffset = -((items.Length - 1) * spacing);
		currentOffset = 0f;
		shownItem = 0;
		
		EnableItems();
	}
	
	/*
	 * Useful when another control, button for example, needs to 
	 * restore the slider to a designated position.
	 */ 
	public void ShowItem(int itemIndex)
	{
		int count = 0;
		// Each pass slides one step; moves past either end are refused, so an unreachable index
		// leaves state unchanged until the 1000-step cap ends the loop.
		while(shownItem != itemIndex && count < 1000)
		{
			if(shownItem < itemIndex) SlideLeft(); else SlideRight();
			count++;
		}
	}
	
	//Makes adjustments to object storage and display
	void HorizontalSlide(bool right)
	{
		float newOffset = currentOffset + spacing;
		if(!right)
		{
			newOffset = currentOffset - spacing;
		}
		
		// A refused move changes neither offset nor indices, though non-recycle mode still runs
		// EnableItems.
		if((newOffset >= minOffset && newOffset <= maxOffset))
		{
			if(nextButton != null)
			{
				nextButton.SetActive(!(newOffset == minOffset));
			}
			
			if(previousButton != null)
			{
				previousButton.SetActive(!(newOffset == maxOffset));
			}
			
			currentOffset = newOffset;
			
			// Sliding right reveals the previous entry: the offset grows toward 0 and both indices
			// step back, the template index wrapping from 0 to the last slot.
			if(right)
			{
				shownItem--;
				
				if(shownTemplate == 0)
				{
					shownTemplate = items.Length - 1;
				}
				else
				{
					shownTemplate--;
				}
					
			}
			else
			{
				shownItem++;
				
				if(shownTemplate == items.Length - 1)
				{
					shownTemplate = 0;
				}
				else
				{
					shownTemplate++;
				}
				
			}
			
			// With three templates, shownItem 3 makes template 0 current; templates 2 and 1 go to
			// 2 * spacing and 4 * spacing to flank it, and only template 0 is refilled from
			// listData.
			if(recycle)
			{
				//Get new left location
				//Get new right location
				int leftTemplate = shownTemplate - 1;
				int rightTemplate = shownTemplate + 1;
				
				if(leftTemplate < 0)
				{
					leftTemplate = items.Length - 1;
				}
				if(rightTemplate == items.Length)
				{
					rightTemplate = 0;
				}
				
				// Neighbour templates are placed at positive multiples of spacing while the panel
				// offset is negative, along y with xOffset when vertical.
				Vector3 leftLocation = new Vector3((shownItem - 1) * spacing, yOffset, 0);
				Vector3 rightLocation = new Vector3((shownItem + 1) * spacing, yOffset, 0);
				
				if(vertical)
				{
					leftLocation = new Vector3(xOffset, (shownItem - 1) * spacing, 0);
					rightLocation = new Vector3(xOffset, (shownItem + 1) * spacing, 0);
				}
				
				if(items[leftTemplate] == null)
				{
					Debug.Log ("LEFT IS NULL");
				}
				
				items[leftTemplate].transform.localPosition = leftLocation;
				items[rightTemplate].transform.localPosition = rightLocation;
				
				((IListItem)items[shownTemplate].GetComponent(typeof(IListItem))).SetData(listData[shownItem]);
				
				((IListItem)items[shownTemplate].GetComponent(typeof(IListItem))).IsActive();
			}
		}
		
		if(!recycle)
		{
			EnableItems();
		}
	}
	
	public void EnableItems()
	{
		for(int i = 0; i < items.Length; i++)
		{
			// Here item index equals data index, as items are prebuilt.
			if(i == shownItem || i == (shownItem - 1) || i == (shownItem+1))
			{
				items[i].SetActive(true);
			}
			else
			{
				items[i].SetActive(false);
			}
		}
		
	}
	
	public void SlideRight()
	{
		HorizontalSlide(true);
	}
	
	public void SlideLeft()
	{
		HorizontalSlide(false);
	}
	
	//Process swipe
	void CalculateMove()
	{
		//Find difference
		Vector2 difference = (touchDown - touchUp);
		
		//which access is greater
		if((Mathf.Abs (difference.x) > Mathf.Abs (difference.y)) && Mathf.Abs (difference.x) > (float)swipeThreshold)
		{
			// Only x decides, even for a vertical list; down minus up is negative when the pointer
			// moved right, which slides to the previous entry.
			if(difference.x < 0)
			{
				HorizontalSlide(true);
			}
			
			if(difference.x > 0)
			{
				HorizontalSlide(false);
			}
		}
	}
	
}
