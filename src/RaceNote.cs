/*
 * Holds two lazily built, shared tables: named race notes looked up by GetNote, and gameplay tips
 * served at random by RandomTip.
 */
using System;
using UnityEngine;


public class RaceNote {

	private static RaceNote[] _notes;
	public static RaceNote[] Notes {
		get {
			if (_notes == null) {
				_notes = new RaceNote[6];
				// The # and [p] markers stay in the text as stored; GetNote returns them
				// unchanged.
				_notes[0] = new RaceNote("Hiredgun", "# more race[p] until a hired gun race!");
				_notes[1] = new RaceNote("Sponsorship", "# more race[p] until a chance to win a sponsorship!");
				_notes[2] = new RaceNote("Championship", "# more race[p] and the championship is yours!");
				_notes[3] = new RaceNote("Blowup", "If you over-rev your car, it might blow up. Try shifting sooner!");
				_notes[4] = new RaceNote("Limiter", "Hitting the rev limiter slows you down. Shift earlier.");
				_notes[5] = new RaceNote("Best", "Congrats on running a new best time!");

			}
			return _notes;
		}
	}

	private static string[] _tips;
	public static string RandomTip
	{
		get
		{
			if (_tips == null) 
			{
				_tips = new string[6];
				_tips[0] = "Tip: Having trouble? Try tuning your car!";
				_tips[1] = "Tip: Not enough grip? Make sure to do a good burnout.";
				_tips[2] = "Tip: Shifting just before the limiter is best.";
				_tips[3] = "Tip: Set your shiftlight to about 200 RPM before your limiter.";
				_tips[4] = "Tip: With better parts, you can run more RPM.";
				_tips[5] = "Tip: Car too slow? Go upgrade it!";
			}
			// Random is qualified because both imported namespaces define it; the integer overload
			// excludes the upper bound, so indexes 0 to 5 are all reachable.
			return _tips [UnityEngine.Random.Range(0, _tips.Length)];
		}
	}

	public static RaceNote GetNote(string name)
	{
		foreach (RaceNote note in Notes) {
			// Matches case-insensitively by lowering both sides; returns null when nothing
			// matches, and a null name throws.
			if (note.name.ToLower() == name.ToLower()) return note;
		}
		return null;
	}

	public string name;
	public string note;

	public RaceNote (string name, string note)
	{
		this.name = name;
		this.note = note;
	}


}
