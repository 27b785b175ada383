/*
 * Keypad editor for the current vehicle's dial-in: it shows the stored value on enable, and its
 * digit and point buttons build a number of up to six characters, no greater than 20. Done parses
 * the text, applies a default and limits, and sends the result to the multiplayer manager or the
 * UI controller depending on race type.
 */
using UnityEngine;

public class SetDialIn : MonoBehaviour
{
	public UILabel current;

	public void OnEnable ()
	{
		current.text = GameState.CurrentVehicle.dialIn.ToString ();
	}

	public void Backspace ()
	{
		if (current.text.Length > 0)
						current.text = current.text.Substring (0, current.text.Length - 1);
	}

	public void Clear ()
	{
		current.text = "0";
	}

	public void Entry (string character)
	{
		// Input stops at six characters. A lone "0" is replaced by the first key, and a second
		// decimal point is ignored.
		if (current.text.Length == 6)
						return;
				
		if (current.text == "0")
						current.text = "";

		if (current.text.Contains (".") && character == ".")
						return;

		// Keys that would push the value above 20 are dropped; for example, "19" then "5" makes
		// 195 and is refused. Text that fails to parse, such as a lone ".", is still accepted.
		try{
			if(float.Parse(current.text + character) > 20.00f)
				return;
		} catch {
			
		}

		current.text += character;
	}

	public void Done ()
	{
		Debug.Log ("Done entering dial in");
		try {
						
			float dialIn = float.Parse (current.text);

			if (dialIn == 0)
				dialIn = 15.0f;

			// These exact-value checks run before the clamp, so they compare against the raw
			// parsed number.
			if(dialIn == 1337)
							GameState.AddCash(50000);

			if(dialIn == 13370)
							GameState.CareerProgress = 100;
				
			// Zero has already become 15 above; anything else ends up within 5 to 15, so 3.2
			// becomes 5.
			dialIn = Mathf.Clamp (dialIn, 5.0f, 15.0f);
	
			if (GameState.currentRace.type == RaceType.MULTIPLAYER)
								MultiplayerManager.Instance.DialInComplete (dialIn);
						else
								UIController.Instance.SetDialIn (dialIn);


		} catch {
			// Empty or unparsable text falls back to 15 and takes the same route by race type.
			Debug.Log ("Invalid dial in");
			if (GameState.currentRace.type == RaceType.MULTIPLAYER)
								MultiplayerManager.Instance.DialInComplete (15);
						else
								UIController.Instance.SetDialIn (15.0f);
		}
	}

	public void Entry1 ()
	{
		Entry ("1");
	}

	public void Entry2 ()
	{
		Entry ("2");
	}

	public void Entry3 ()
	{
		Entry ("3");
	}

	public void Entry4 ()
	{
		Entry ("4");
	}

	public void Entry5 ()
	{
		Entry ("5");
	}

	public void Entry6 ()
	{
		Entry ("6");
	}

	public void Entry7 ()
	{
		Entry ("7");
	}

	public void Entry8 ()
	{
		Entry ("8");
	}

	public void Entry9 ()
	{
		Entry ("9");
	}

	public void Entry0 ()
	{
		Entry ("0");
	}

	public void EntryPoint ()
	{
		Entry (".");
	}


}
