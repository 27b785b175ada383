/*
 * Shows and edits player settings. Each toggle writes a GameState flag or the stored graphics
 * quality, then LoadSettings redraws every button and the name label from the stored values. On
 * start it loads the settings. On iOS or Amazon builds it also hides the googlePlay object and
 * enables the input collider, doing the reverse elsewhere.
 */
using UnityEngine;

public class SettingsScreen : MonoBehaviour {

	public UIButton low;
	public UIButton medium;
	public UIButton high;
	public UILabel racerName;
	public UIButton enableGooglePlay;
	public UIButton disableGooglePlay;
	public UIButton enableSound;
	public UIButton disableSound;
	public UIButton enableErrorLogging;
	public UIButton disableErrorLogging;
	public Collider inputCollider;

	public GameObject googlePlay;
	// Use this for initialization
	void Start () 
	{
		LoadSettings();

		if(GameState.isIOS || GameState.isAmazon)
		{
			googlePlay.SetActive(false);
			inputCollider.enabled = true;
		}
		else
		{
			googlePlay.SetActive(true);
			inputCollider.enabled  = false;
		}
	}

	public void RacerNameChanged()
	{
		Debug.Log("Name change submitted!");
		// Pipe characters are stripped before the length checks. A name of 4 to 20 characters is
		// stored; anything else leaves GameState unchanged and shows a message.
		racerName.text = racerName.text.Replace("|", string.Empty);
		if(racerName.text.Length < 4)
			UIController.Instance.PopMessage("Name must be more than 4 characters long.");
		else if(racerName.text.Length > 20)
			UIController.Instance.PopMessage("Name must be less than 20 characters long.");
		else
		{
			GameState.RacerName = racerName.text;
			// Read back from GameState so the label shows the name as stored.
			racerName.text = GameState.RacerName;
		}
	}

	public void EnableErrorLogging ()
	{
		GameState.EnableErrorLogging = true;
		LoadSettings ();
	}

	public void DisableErrorLogging ()
	{
		GameState.EnableErrorLogging = false;
		LoadSettings ();
	}
	
	public void EnableSound ()
	{
		GameState.EnableSound = true;
		LoadSettings ();
	}

	public void DisableSound ()
	{
		GameState.EnableSound = false;
		LoadSettings ();
	}

	public void EnableGooglePlay ()
	{
		GameState.EnableGooglePlay = true;
		LoadSettings ();
	}

	public void DisableGooglePlay ()
	{

		GameState.EnableGooglePlay = false;
		LoadSettings ();
	}

	public void ChooseLow ()
	{
		Debug.Log ("LOW");
		// Quality is stored as 1 for low, 2 for medium and 3 for high, under the same key that
		// LoadSettings reads.
		DataStore.SetInt ("GraphicsQuality", 1);
		LoadSettings ();
	}
	
	public void ChooseMedium ()
	{
		DataStore.SetInt ("GraphicsQuality", 2);
		LoadSettings ();
	}
	
	public void ChooseHigh ()
	{
		DataStore.SetInt ("GraphicsQuality", 3);
		LoadSettings ();
	}
	
	void LoadSettings ()
	{
		// All three quality buttons are cleared first so at most one ends up selected by the
		// switch below.
		UIUtility.SetState (low, false);
		UIUtility.SetState (medium, false);
		UIUtility.SetState (high, false);
		racerName.text = GameState.RacerName;
		UIUtility.SetState (enableGooglePlay, GameState.EnableGooglePlay);
		UIUtility.SetState (disableGooglePlay, !GameState.EnableGooglePlay);
		UIUtility.SetState (enableSound, GameState.EnableSound);
		UIUtility.SetState (disableSound, !GameState.EnableSound);
		UIUtility.SetState (enableErrorLogging, GameState.EnableErrorLogging);
		UIUtility.SetState (disableErrorLogging, !GameState.EnableErrorLogging);

		// A missing key defaults to medium (2); a stored value outside 1 to 3 leaves all three
		// buttons unselected.
		int graphicsQuality = DataStore.GetInt ("GraphicsQuality", 2);

		switch (graphicsQuality) {
				case 1:
						UIUtility.SetState (low, true);
						break;
				case 2:
				
						UIUtility.SetState (medium, true);
						break;
				case 3:
						UIUtility.SetState (high, true);

						break;
				default:
						break;
				
		}

	}

	// Update is called once per frame
	void Update () {
	
	}
}
