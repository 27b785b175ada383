/*
 * Walks a tutorial panel through fifteen fixed text steps. Each step is shown in a label, and the
 * step also decides whether the Next button shows and whether the game is paused through
 * UIController. Next advances one step; past the last it resets to step 0 and hides the panel.
 * Race events jump straight to fixed steps: 10 when pre-staged, 12 when staged, 14 when launched.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {

	/// <summary>
	/// Set by the first component to run OnEnable or Initialize; later ones never replace it.
	/// </summary>
	public static Tutorial Instance;

	public UILabel textBox;

	public GameObject button;

	public int currentStep = 0;


	void OnEnable () {

		if(Instance == null) {

			Instance = this;

		}


	}

	public void Initialize() {

		if(Instance == null) {
			
			Instance = this;
			
		}

	}

	/// <summary>
	/// Example: at step 14, Next makes 15, which is not below the 15 steps, so the panel resets to
	/// step 0 and is then hidden.
	/// </summary>
	public void Next() {

		currentStep++;

		if(currentStep >= Steps.Length) {
			
			Reset();
			
			Hide();
			
		}else {
		
			ShowStep();
		
		}
		

	}

	public void Staged() {

		currentStep = 12;
		
		ShowStep();

	}

	public void PreStaged() {

		currentStep = 10;
		
		ShowStep();

	}

	/// <summary>
	/// From the burnout instruction at step 8, this shows step 9.
	/// </summary>
	public void BurnoutComplete() {

		Next();

	}

	public void Launched() {

		currentStep = 14;
		
		ShowStep();

	}

	public void RaceOver() {

	}

	/// <summary>
	/// The button is hidden on steps where the player acts in the race instead: 8, 9, 11, 13 and
	/// 14. Pause is turned on for steps below 8 and for 10 and 12, and off otherwise. A step
	/// outside 0 to 14 throws when the text is read.
	/// </summary>
	public void ShowStep() {

		if(currentStep == 8 || currentStep == 9 || currentStep == 11 || currentStep == 13 || currentStep == 14) {

			button.SetActive(false);

		}else {

			button.SetActive(true);

		}

		if(currentStep < 8 || currentStep == 10 || currentStep == 12) {

			UIController.Instance.PauseOn(false);

		}else {

			UIController.Instance.PauseOff();

		}

		textBox.text = Steps[currentStep];

	}

	public void Reset() {

		currentStep = 0;

		ShowStep();

	}

	/// <summary>
	/// Activates the panel and pauses, but leaves the current step's text and button state as they
	/// were.
	/// </summary>
	public void Show() {

		gameObject.SetActive(true);

		UIController.Instance.PauseOn(true);
		
	}

	public void Hide() {
		
		gameObject.SetActive(false);
		
	}

	/// <summary>
	/// Builds a new 15-entry array on every access, so each Length check and index allocates;
	/// entries are indexed by currentStep.
	/// </summary>
	public static string[] Steps {

		get {

			string[] steps = new string[15];

			steps[0] = "Lets first get acquainted with our racing screen. On the left you see a bunch of lights - these are what drag racers call \"The Tree\".";
			
			steps[1] = "The tree tells you important information about the race - if you're staged or not, if the opponent is staged, and most importantly, when to launch your bike.";
			
			steps[2] = "Below the tree you will see a \"Launch\" button. This button will raise your RPMs to a set level before your launch. Once you see green on the tree, let go of this and you will launch.";
			
			steps[3] = "On the bottom of the screen is your dashboard. From left to right you will see your tire temperature, RPM, speed, current gear, and at the upper right is your shift light.";
			
			steps[4] = "On the lower right of the screen is the Burnout/Stage/Shift button. This button changes as the race progresses - we will walk through that later.";
			
			steps[5] = "On the upper right of the screen is the pause button. If you need a bathroom break or want to exit a race, simply tap that button.";
			
			steps[6] = "Ok, now that we're familiar with the interface, it's time to get racing!";
			
			steps[7] = "The first step in drag racing is doing a good burnout. You heat your tires up so that they become more sticky. If you heat them up too much though, they will lose grip.";
			
			steps[8] = "To start your burnout, place and *HOLD* your thumb on the burnout button below. Once the tire temp gauge gets close to the top of the green lift your thumb up.";
			
			steps[9] = "Good job! Your burnout is complete. Now your bike will roll forward and do what is called \"Pre-Staging\" just sit back and relax for a minute while it pre-stages.";
			
			steps[10] = "Ok, now you are pre-staged. If you look at the lights on the left side of the screen you will see that the pre-stage lights are on for your lane (the left lane).";
			
			steps[11] = "When you're ready to race, tap the \"Stage\" button. Your bike will roll forward and become completely \"Staged\".";
			
			steps[12] = "When both bikes are completely staged it's game time. After tapping \"Next\" place your left thumb on the \"Launch\" button and *HOLD* it down.";
			
			steps[13] = "You will start to see the tree count down. When you see the green light, let go of the \"Launch\" button!";
			
			steps[14] = "Now you're racing! The only thing left to do is scream down the track and make sure you tap \"Shift\" when your shift light turns on!";

			return steps;

		}

	}

}
