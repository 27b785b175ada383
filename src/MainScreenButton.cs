/*
 * Handles a bottom-bar tab click: every button in the group gets the inactive background sprite,
 * then this one gets the active sprite if activateButton is set. With redirect on, the
 * ScreenController shows the screen named after targetWindow; otherwise UIController's inGarage
 * flag follows showGarage, targetWindow is shown, and a set modification filter returns the
 * upgrade list to its main view.
 */
using UnityEngine;

public class MainScreenButton : MonoBehaviour {
	
	public bool activateButton = true;
	
	public ModificationType modificationListFilter = ModificationType.NONE;
	
	public GameObject[] buttonsInGroup;
	public GameObject targetWindow;
	
	public UpgradeListHandler upgradeListHandler;
	
	public bool showBackground = true;
	
	public string activeSprite = "BottomButtonActive_NoShadow";
	public string inactiveSprite = "BottomButton";
	
	
	public bool showGarage = false;
	
	public bool redirect=false;
	
	public ScreenController controller;
	
	void OnClick()
	{
		//Clean up old active status
		foreach(GameObject button in buttonsInGroup)
		{
			button.transform.FindChild("Background").GetComponent<UISprite>().spriteName = inactiveSprite;
		}
		
		Debug.Log ("Target: " + (targetWindow != null ? targetWindow.name : "none") + "  " + activateButton);
		
		//See if we should activate the active button
		if(activateButton)
		{
			transform.FindChild("Background").GetComponent<UISprite>().spriteName = activeSprite;
		}
		
		if(redirect)
		{
			 // Redirect mode needs targetWindow set, since its name is read here.
			 controller.ShowScreen(targetWindow.name);
		}
		else
		{
			if(!showGarage)
			{
				//sets in garage to false
				UIController.Instance.inGarage = false;
			}
			else
			{
				UIController.Instance.inGarage = true;
			}
			
			//Show the target window
			if(targetWindow != null)
			{
				UIController.Instance.ShowScreen(targetWindow, true, true, true,showBackground);
			}
		
			if(modificationListFilter != ModificationType.NONE && UpgradeListHandler.Instance != null)
			{
				UpgradeListHandler.Instance.BackToMain();
			}
		}
		
	}
}
