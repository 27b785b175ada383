/*
 * Runs drag-race timing for two lanes, indexed 0 (left) and 1 (right). Each frame it compares each
 * lane's contact transform with the starting line and moves the lane through prestage, stage, tree
 * countdown and launch, writing interval times into that lane's Timeslip. Once the finish
 * conditions hold, it decides the winner. Initialize must run first: Update is idle until it sets
 * initialized, and it rebuilds the per-lane arrays, places the cars and raises Reset. The two
 * Multiplayer methods write remote lane state into the same arrays, and progress goes out through
 * C# events, MultiplayerManager and material swaps on the tree bulbs.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class RaceTiming : MonoBehaviour
{
  /// <summary>
  /// Initialize calls Initialize on the player controller with no null check, so it must be
  /// assigned; the AI controller may be left empty.
  /// </summary>
  public MobileCarControllerProxy playerCarController;
  public MobileCarControllerProxy aiCarController;

  /// <summary>
  /// Its z position is the zero for every distance in CheckLane and the reference for the prestage
  /// and stage tests.
  /// </summary>
  public Transform startingLine;

  public Transform preStagedBeam;
  public Transform stagedBeam;
  public bool raceOver;
  public bool isProTree;

  /// <summary>
  /// One contact transform per lane; a null entry means that lane has no local car and is skipped
  /// by the checks. Initialize moves and activates the parent object.
  /// </summary>
  public Transform[] vehicleContact;
  public bool isBracket;
  /// <summary>
  /// The opponent lane is always the other index, recomputed where needed.
  /// </summary>
  public int playerLaneIndex = 0; // left = 0

  /// <summary>
  /// Zero means no delay has been chosen yet; Update picks one on its first frame after Initialize
  /// clears it.
  /// </summary>
  public float baseDelay;

  public bool otherPlayerStaged;

  /// <summary>
  /// Time.time at which both lanes were forced to STAGED; each lane's tree start is measured from
  /// it.
  /// </summary>
  private float stagedTime;
  private float autoStartBegin = 0;
  private bool autoStartActivated = false;
  private bool dqComplete = false;

    // distances
  private float sixtyFootDistance = 18.288f;
  /// <summary>
  /// All distances are in metres: 18.288 is 60 ft, 182.88 is 600 ft, 201.168 is 660 ft, 304.8 is
  /// 1000 ft, 384.048 is 1260 ft and 402.336 is 1320 ft. Each trap sits 60 ft before the mark it
  /// pairs with, which the mph formula in CheckLane depends on.
  /// </summary>
  private float sixSixtyMPHTrapDistance = 182.88f;
  private float sixSixtyFootDistance = 201.168f;
  private float thousandFootDistance = 304.8f;
  private float finishMPHTrapDistance = 384.048f;
  private float finishDistance = 402.336f;

  /// <summary>
  /// Bulb indices used below: 0 prestage, 1 stage, 2 to 4 the ambers, 5 green and 6 red, so each
  /// array needs at least seven entries.
  /// </summary>
  public GameObject[] leftLights;
  public GameObject[] rightLights;
  public Material lightOn;
  public Material lightOff;

  public bool[] greenOn = new bool[2];

  public bool initialized;
  public RaceStage raceStage;
  /// <summary>
  /// Set when any run finishes in multiplayer; Update ends the race 20 s after someoneDoneTime, and
  /// the winner logic uses a 15 s limit.
  /// </summary>
  public bool someoneDone = false;
  public float someoneDoneTime = 0;

  public Timeslip[] timeslips = new Timeslip[2];

  /// <summary>
  /// X position of each lane, used to place the cars in Initialize.
  /// </summary>
  public float[] lanePositionsX;

    // Race variables
  private float[] previousDistance = new float[2];
  /// <summary>
  /// previousDistance, previousRunningTime and previousTime hold each lane's last-frame sample.
  /// CheckLane writes them at its end and CorrectTime interpolates from them.
  /// </summary>
  private float[] previousRunningTime = new float[2];
  private float[] previousTime = new float[2];
  public bool[] runComplete = new bool[2];
  private float[] oneAmberTime = new float[2];
  private float[] twoAmberTime = new float[2];
  private float[] threeAmberTime = new float[2];
  private float[] greenTime = new float[2];
  /// <summary>
  /// Time.time when the lane's tree sequence began; 0 means it has not begun, and FullTree and
  /// ProTree wait on it.
  /// </summary>
  private float[] triggeredTime = new float[2];
  private TreeStatus[] treeStatus = new TreeStatus[2];
  private TreeStatus[] previousTreeStatus = new TreeStatus[2];
  /// <summary>
  /// Dial-ins feed the bracket delay and overUnderTime. Initialize does not clear them, so a value
  /// set through SetOpponentDialIn carries over.
  /// </summary>
  public float[] dialIn = new float[2];
  /// <summary>
  /// Seconds after stagedTime before the lane's tree starts; 0 means the tree has not been armed
  /// yet.
  /// </summary>
  private float[] afterStageDelay = new float[2];
  /// <summary>
  /// Z position when the lane staged; moving more than 0.1 away from it counts as the launch.
  /// </summary>
  private float[] stagedPosition = new float[2];
  private bool[] hasStaged = new bool[2];
  /// <summary>
  /// Ensures the reaction time is computed only once per lane.
  /// </summary>
  private bool[] reactionSet = new bool[2];
  /// <summary>
  /// Set when a lane stages, locally or through MultiplayerUpdate. If only one lane is ready, a
  /// countdown of autoStartTimer seconds begins, and any lane still not ready when it ends is
  /// disqualified.
  /// </summary>
  private bool[] autoStartReady = new bool[2];
  private float autoStartTimer = 16f;
  public bool[] disqualified = new bool[2];
  public RunStage[] runStage = new RunStage[2];

  /// <summary>
  /// Assigned in Initialize and nowhere else here.
  /// </summary>
  public static RaceTiming Instance = null;

  /// <summary>
  /// Raised at the 60 ft, 660 ft, 1000 ft and finish marks, then once per lane with RACEOVER.
  /// </summary>
  public delegate void IntervalTimeHandler(int laneIndex, Timeslip timeslip, RunStage runStage);
  public event IntervalTimeHandler IntervalTime;

  public delegate void YellowLightHandler(int laneIndex, int yellowIndex);
  public event YellowLightHandler YellowLight;

  public delegate void RedLightHandler(int laneIndex);
  public event RedLightHandler RedLight;

  public delegate void GreenLightHandler(int laneIndex);
  public event GreenLightHandler GreenLight;

  public delegate void DQHandler(int laneIndex);
  public event DQHandler DQ;

  /// <summary>
  /// Carries the predicted green time: trigger time plus 0.9 s on a pro tree, or plus 2 s on a full
  /// tree.
  /// </summary>
  public delegate void GreenLightExpectedHandler(int laneIndex, float time);
  public event GreenLightExpectedHandler GreenLightExpected;

  /// <summary>
  /// full is false for prestage and true for stage.
  /// </summary>
  public delegate void StagedHandler(int laneIndex, bool full);
  public event StagedHandler Staged;

  public delegate void RaceCompleteHandler(Timeslip[] timeslips);
  public event RaceCompleteHandler RaceComplete;

  public delegate void ResetHandler();
  /// <summary>
  /// Raised at the end of Initialize, after all state is fresh.
  /// </summary>
  public event ResetHandler Reset;

  private void Start()
  {
  }

  /// <summary>
  /// Resets a race. It must run before Update does anything and again before each new run.
  /// </summary>
  public void Initialize()
  {
    // Instance is set before the early return, so it is available even when no lane has a contact.
    Instance = this;

    // With neither lane in use, nothing is reset and initialized keeps its previous value.
    if (vehicleContact[0] == null && vehicleContact[1] == null)
    {
      return;
    }

    baseDelay = 0;
    otherPlayerStaged = false;
    someoneDone = false;
    someoneDoneTime = 0;

    int opponentLaneIndex = playerLaneIndex == 0 ? 1 : 0; // left = 0

    lanePositionsX = new[]{
      -3.5f,
      3.5f,
    };

    autoStartBegin = 0;
    autoStartActivated = false;
    autoStartReady = new bool[2];
    disqualified = new bool[2];
    dqComplete = false;

    raceOver = false;

    timeslips = new Timeslip[2];

    // A fresh array holds the enum's zero value for both lanes; Update only runs CheckPreStaged
    // for lanes at WAITING.
    runStage = new RunStage[2];
    timeslips[0] = new Timeslip();
    timeslips[1] = new Timeslip();

    initialized = true;

    // Kill the start
    UIController.Instance.startWarning.SetActive(false);

    raceStage = RaceStage.NONE;

    treeStatus[0] = TreeStatus.NONE;
    treeStatus[1] = TreeStatus.NONE;

    greenOn = new bool[2];

    previousDistance = new float[2];
    previousRunningTime = new float[2];
    previousTime = new float[2];
    runComplete = new bool[2];
    stagedTime = 0;
    oneAmberTime = new float[2];
    twoAmberTime = new float[2];
    threeAmberTime = new float[2];
    greenTime = new float[2];
    triggeredTime = new float[2];
    treeStatus = new TreeStatus[2];
    previousTreeStatus = new TreeStatus[2];
    afterStageDelay = new float[2];
    stagedPosition = new float[2];
    hasStaged = new bool[2];
    reactionSet = new bool[2];

    if (vehicleContact[playerLaneIndex] != null)
    {
      // Each car's parent is placed at its lane's x and at a fixed y and z.
      vehicleContact[playerLaneIndex].parent.transform.position = new Vector3(lanePositionsX[playerLaneIndex], 0.437494f, -75.8639f);
      vehicleContact[playerLaneIndex].parent.gameObject.SetActive(true); 
    }

    if (vehicleContact[opponentLaneIndex] != null)
    {
      vehicleContact[opponentLaneIndex].parent.transform.position = new Vector3(lanePositionsX[opponentLaneIndex], 0.437494f, -75.8639f);
      vehicleContact[opponentLaneIndex].parent.gameObject.SetActive(true);           
    } 

    // The player controller is required; only the AI controller is checked for null.
    playerCarController.Initialize();

    if (aiCarController != null)
    {
      aiCarController.Initialize();    
    }

    // Reset lights
    UIController.Instance.playerDQ.SetActive(false);
    // Clears all seven bulbs on both sides, including red.
    TreeLightsOff();

    if (Tutorial.Instance != null)
    {
      Tutorial.Instance.Hide();  
    }

    // The tree type comes from the current race and selects ProTree or FullTree, the delay range
    // and the GreenLightExpected offset.
    if (GameState.currentRace.treeType == TreeType.PRO)
    {
      isProTree = true;
    }
    else
    {
      isProTree = false;  
    }

    if (Reset != null)
    {
      Reset();
    }
  }

  /// <summary>
  /// Writes only the opponent's lane; the player's dial-in must be set directly on dialIn.
  /// </summary>
  public void SetOpponentDialIn(float opponentDialIn)
  {
    int opponentLaneIndex = playerLaneIndex == 0 ? 1 : 0; // left = 0
    dialIn[opponentLaneIndex] = opponentDialIn;
  }

  void Update()
  {
    int opponentLaneIndex = playerLaneIndex == 0 ? 1 : 0; // left = 0

    if (!initialized)
    {
      return;
    }

    // Distances are checked first, so interval marks use this frame's positions before the stage
    // logic changes any state.
    if (vehicleContact[0] != null)
    {
      CheckLane(0);  
    }

    if (vehicleContact[1] != null)
    {
      CheckLane(1);  
    }
    
    // Gate Check
    if (runStage[0] == RunStage.WAITING)
    {
      // A lane at WAITING becomes PRESTAGED once its contact is within 0.5 of the line.
      CheckPreStaged(0);
    }
    
    if (runStage[1] == RunStage.WAITING)
    {
      CheckPreStaged(1);
    }
    
    // See if we can turn on stage lights
    if (runStage[0] == RunStage.PRESTAGED)
    {
      // This runs after the gate check, so a lane that crosses both beams in one frame can
      // prestage and stage in that same frame.
      CheckStaged(0);  
    }
    
    if (runStage[1] == RunStage.PRESTAGED)
    {
      CheckStaged(1);  
    }

    // Check if race is staged to begin.  Once both red lights are on the race is considered "staged."
    if (runStage[0] >= RunStage.PRESTAGED || runStage[1] >= RunStage.PRESTAGED)
    {
      if (raceStage < RaceStage.STAGED)
      {
        CheckRaceStaged();
      }
    }

    // One delay is chosen per Initialize, because it stays nonzero afterwards: 1 to 5 s on a full
    // tree or 0.8 to 1.3 s on a pro tree. In multiplayer it is passed to MultiplayerManager.
    if (baseDelay == 0)
    {
      baseDelay = Random.Range(1f, 5f);

      if (isProTree)
      {
        baseDelay = Random.Range(.8f, 1.3f);
      }

      if (GameState.currentRace.type == RaceType.MULTIPLAYER)
      {
        MultiplayerManager.Instance.SetBaseDelay(baseDelay);       
      }
    }

    // Arms both trees once the race is staged or any lane is disqualified. afterStageDelay becomes
    // nonzero here, which stops the block from running a second time. A lane without a contact
    // does not hold up arming.
    if (raceStage == RaceStage.STAGED || disqualified[0] || disqualified[1])
    {
      if (afterStageDelay[0] == 0 || vehicleContact[0] == null)
      {
        if (afterStageDelay[1] == 0 || vehicleContact[1] == null)
        {
          afterStageDelay[0] = baseDelay;
          afterStageDelay[1] = baseDelay;
          stagedTime = Time.time;

          // Bracket handicap: the lane with the lower dial-in waits extra by the dial-in
          // difference. Example: dial-ins 10.5 and 11.0 give lane 0 baseDelay + 0.5, so lane 1,
          // the slower dial, gets its green first.
          if (isBracket)
          {
            float dialInDifference = dialIn[0] - dialIn[1];
            int quickerLaneIndex = 0;
            if (dialIn[0] > dialIn[1])
            {
              quickerLaneIndex = 1;
            }

            afterStageDelay[quickerLaneIndex] = baseDelay + Mathf.Abs(dialInDifference);
          }

          // Positions are captured at arming, overwriting the value CheckStaged stored, so the
          // launch test measures from where the car sat when the tree was armed.
          if (vehicleContact[0] != null)
          {
            stagedPosition[0] = vehicleContact[0].position.z;
          }

          if (vehicleContact[1] != null)
          {
            stagedPosition[1] = vehicleContact[1].position.z;
          }

          // Both lanes are forced to STAGED here, even one that never reached the stage beam
          // itself.
          raceStage = RaceStage.PENDING;
          runStage[0] = RunStage.STAGED;
          treeStatus[0] = TreeStatus.STAGED;
          SetTreeLights(0, false);

          runStage[1] = RunStage.STAGED;
          treeStatus[1] = TreeStatus.STAGED;
          SetTreeLights(1, false);
        }        
      }
    }

    // Reaction time is launch minus green. If the car moves before green, startTime is set first,
    // and this waits until green is lit, then gives a negative value. Example: green at 10.00 and
    // launch at 9.95 give -0.05, which lights the red bulb. In multiplayer only the local lane
    // computes this.
    if (timeslips[0].startTime > 0 && greenTime[0] > 0 && !reactionSet[0] && timeslips[0].reactionTime == 0)
    {
      if (GameState.currentRace.type == RaceType.MULTIPLAYER && playerLaneIndex != 0) { } else
      {
        timeslips[0].reactionTime = timeslips[0].startTime - greenTime[0];
        reactionSet[0] = true;

        if (timeslips[0].reactionTime < 0)
        {
          LightOn(0, 6);

          if (RedLight != null)
          {
            RedLight(0);
          }
        }   
      }
    }

    // Same calculation for lane 1, which follows the same multiplayer rule.
    if (timeslips[1].startTime > 0 && greenTime[1] > 0 && !reactionSet[1] && timeslips[1].reactionTime == 0)
    {
      if (GameState.currentRace.type == RaceType.MULTIPLAYER && playerLaneIndex != 1) { } else
      {
        timeslips[1].reactionTime = timeslips[1].startTime - greenTime[1];
        reactionSet[1] = true;

        if (timeslips[1].reactionTime < 0)
        {
          LightOn(1, 6);

          if (RedLight != null)
          {
            RedLight(1);
          }
        }   
      }
    }
              
    // Launch is detected by movement of more than 0.1 in absolute z from the staged position. It
    // counts while STAGED or TREESTARTED, so leaving before green still records a start. startTime
    // is written once.
    if (vehicleContact[0] != null)
    {
      if (Mathf.Abs(Mathf.Abs(vehicleContact[0].position.z) - Mathf.Abs(stagedPosition[0])) > .1f)
      {
        if (runStage[0] == RunStage.STAGED || runStage[0] == RunStage.TREESTARTED)
        {
          if (timeslips[0].startTime == 0)
          {
            timeslips[0].startTime = Time.time;
            runStage[0] = RunStage.STARTED;
            if (MultiplayerManager.Instance != null)
            {
              MultiplayerManager.Instance.UpdateStatus(treeStatus[0], runStage[0], timeslips[0], 0);  
            }
            // Only a Test n Tune race with the ghost on records or plays back anything.
            PlayReplay();         
          }
        }
      }        
    }
      
    if (vehicleContact[1] != null)
    {
      if (Mathf.Abs(Mathf.Abs(vehicleContact[1].position.z) - Mathf.Abs(stagedPosition[1])) > .1f)
      {
        if (runStage[1] == RunStage.STAGED || runStage[1] == RunStage.TREESTARTED)
        {
          if (timeslips[1].startTime == 0)
          {
            timeslips[1].startTime = Time.time;
            runStage[1] = RunStage.STARTED;

            if (MultiplayerManager.Instance != null)
            {
              MultiplayerManager.Instance.UpdateStatus(treeStatus[1], runStage[1], timeslips[1], 1);  
            }
            PlayReplay();
          }
        }
      }        
    }

    // The lane's tree starts once its delay has passed since stagedTime. && binds tighter than ||,
    // so the test is (STAGED and PENDING) or any stage ordered after TREESTARTED. triggeredTime
    // limits this to once per lane. Example: bracket delays of 1.5 and 2.0 start lane 1's tree 0.5
    // s before lane 0's.
    if (Time.time - stagedTime > afterStageDelay[0] && afterStageDelay[0] > 0)
    {
      if ((runStage[0] == RunStage.STAGED && raceStage == RaceStage.PENDING || runStage[0] > RunStage.TREESTARTED))
      {
        if (triggeredTime[0] == 0)
        {
          triggeredTime[0] = Time.time;

          runStage[0] = RunStage.TREESTARTED;

          if (GreenLightExpected != null)
          {
            if (isProTree)
            {
              GreenLightExpected(0, Time.time + .9f);  
            } else
            {
              GreenLightExpected(0, Time.time + 2f);  
            }
          }
        }
      }
    }
        
    // Same trigger for lane 1, with its own delay.
    if (Time.time - stagedTime > afterStageDelay[1] && afterStageDelay[1] > 0)
    {
      if ((runStage[1] == RunStage.STAGED && raceStage == RaceStage.PENDING || runStage[1] > RunStage.TREESTARTED))
      {
        if (triggeredTime[1] == 0)
        {
          triggeredTime[1] = Time.time;
          
          runStage[1] = RunStage.TREESTARTED;

          if (GreenLightExpected != null)
          {
            if (isProTree)
            {
              GreenLightExpected(1, Time.time + .9f);  
            } else
            {
              GreenLightExpected(1, Time.time + 2f);  
            }
          }
        }
      }
    }

    // HandleTree keeps being called after green, but the tree handlers stop changing state once
    // GREEN is reached.
    if (runStage[0] >= RunStage.TREESTARTED)
    {
      HandleTree(0);  
    }
    
    if (runStage[1] >= RunStage.TREESTARTED)
    {
      HandleTree(1);  
    }

    // R = Reset race
    if (Input.GetKey (KeyCode.R)) 
    {
      // Reloads the scene by name, dropping all race state.
      Application.LoadLevel("TrackWork");
    }

    // raceOver makes this run once. Outside multiplayer, each lane must be complete or have no
    // contact. In multiplayer, the race also ends in these cases: a finish while alone in the
    // Photon room; the player finishes and the opponent is disqualified or only one car exists;
    // the opponent finishes and the player is disqualified; or 20 s pass after the first finish.
    if (((runComplete[0] || (vehicleContact[0] == null && GameState.currentRace.type != RaceType.MULTIPLAYER)) && (runComplete[1] || (vehicleContact[1] == null && GameState.currentRace.type != RaceType.MULTIPLAYER)) && !raceOver) ||

        // Multiplayer:
        ((runComplete[0] || runComplete[1]) && (PhotonNetwork.inRoom && GameState.currentRace.type == RaceType.MULTIPLAYER && PhotonNetwork.room.playerCount == 1 && !raceOver) ||
         (runComplete[playerLaneIndex] && (disqualified[opponentLaneIndex] || !UIController.Instance.MultipleCars()) && !raceOver) ||
         (runComplete[opponentLaneIndex] && disqualified[playerLaneIndex] && !raceOver) ||
         ((someoneDone && Time.time - someoneDoneTime > 20) && !raceOver) ||
         (runComplete[playerLaneIndex]) && !UIController.Instance.MultipleCars() && !raceOver))
    {
      // Saves the ghost recorded during this run under the vehicle's resource name.
      if (GameState.currentRace.type == RaceType.TESTNTUNE && RaceScreen.Instance.ghostOn)
      {
        UIController.Instance.replayManager.StopRecording();
        UIController.Instance.replayManagerReplay.StopReplay();
        UIController.Instance.replayManager.Save(GameState.CurrentVehicle.resourceName + "_Replay");        
      }

      raceOver = true;

      // overUnderTime is finish minus dial-in, and equals the finish time when dialIn is 0. margin
      // is the gap between the absolute totals. Example: reaction 0.05 with 11.10 on an 11.00 dial
      // gives a total of 0.15; reaction 0.02 with 10.95 on a 10.90 dial gives 0.07; the margin is
      // 0.08.
      timeslips[0].overUnderTime = timeslips[0].finishTime - dialIn[0];
      timeslips[1].overUnderTime = timeslips[1].finishTime - dialIn[1];

      float total0 = timeslips[0].reactionTime + timeslips[0].overUnderTime;
      float total1 = timeslips[1].reactionTime + timeslips[1].overUnderTime;

      float margin = Mathf.Abs(Mathf.Abs(total0) - Mathf.Abs(total1));
      timeslips[0].margin = margin;
      timeslips[1].margin = margin;

      timeslips[0].dialTime = dialIn[0];
      timeslips[1].dialTime = dialIn[1];

      // The rules are tried in order and the first match decides. In multiplayer, being alone in
      // the room or an opponent DQ wins outright. Next, if more than 15 s have passed since the
      // first finish, the lane with a finish time wins, lane 0 is checked first, and the other
      // lane is flagged disqualified.
      if (GameState.currentRace.type == RaceType.MULTIPLAYER)
      {
        if ((PhotonNetwork.inRoom && PhotonNetwork.room.playerCount < 2) || disqualified[opponentLaneIndex])
        {
          timeslips[playerLaneIndex].won = true;
          timeslips[opponentLaneIndex].won = false;
        } else if (GameState.currentRace.type == RaceType.MULTIPLAYER && Time.time - someoneDoneTime > 15f)
        {
          if (timeslips[0].finishTime > 0)
          {
            timeslips[0].won = true;
            timeslips[1].won = false;
            disqualified[1] = true;
          } else
          {
            timeslips[0].won = false;
            timeslips[1].won = true;
            disqualified[0] = true;
          }
        } else if (timeslips[0].reactionTime < 0 && timeslips[1].reactionTime < 0)
        {
          if (timeslips[0].reactionTime < timeslips[1].reactionTime)
          {
            timeslips[0].won = false;
            timeslips[1].won = true;
          }
          else
          {
            timeslips[0].won = true;
            timeslips[1].won = false;
          }
        } else if (timeslips[0].reactionTime < 0)
        {
          timeslips[0].won = false;
          timeslips[1].won = true;
        }
        else if (timeslips[1].reactionTime < 0)
        {
          timeslips[0].won = true;
          timeslips[1].won = false;
        }
        else if (timeslips[opponentLaneIndex].finishTime == 0)
        {
          timeslips[playerLaneIndex].won = true;
          timeslips[opponentLaneIndex].won = false;
        }
        else if (!isBracket)
        {
          if (timeslips[0].finishTime + timeslips[0].reactionTime < timeslips[1].finishTime + timeslips[1].reactionTime)
          {
            timeslips[0].won = true;
            timeslips[1].won = false;
          }
          else
          {
            timeslips[0].won = false;
            timeslips[1].won = true;
          }
        }
        else if (timeslips[0].overUnderTime < 0 && timeslips[1].overUnderTime < 0)
        {
          if (timeslips[0].overUnderTime > timeslips[1].overUnderTime)
          {
            timeslips[0].won = true;
            timeslips[1].won = false;
          }
          else
          {
            timeslips[0].won = false;
            timeslips[1].won = true;
          }
        }
        else if (timeslips[0].overUnderTime < 0)
        {
          timeslips[0].won = false;
          timeslips[1].won = true;
        }
        else if (timeslips[1].overUnderTime < 0)
        {
          timeslips[0].won = true;
          timeslips[1].won = false;
        }
        else if (total1 < total0)
        {
          timeslips[0].won = false;
          timeslips[1].won = true;
        }
        else
        {
          timeslips[0].won = true;
          timeslips[1].won = false;
        }
      }
      else
      {
        // Outside multiplayer the same order applies, without the room-size, DQ and 15 s rules.
        if (timeslips[0].reactionTime < 0 && timeslips[1].reactionTime < 0)
        {
          if (timeslips[0].reactionTime < timeslips[1].reactionTime)
          {
            timeslips[0].won = false;
            timeslips[1].won = true;
          } else
          {
            timeslips[0].won = true;
            timeslips[1].won = false;
          }

        } else if (timeslips[0].reactionTime < 0)
        {
          timeslips[0].won = false;
          timeslips[1].won = true;
        }
        else if (timeslips[1].reactionTime < 0)
        {
          timeslips[0].won = true;
          timeslips[1].won = false;
        }
        else if (timeslips[opponentLaneIndex].finishTime == 0)
        {
          timeslips[playerLaneIndex].won = true;
          timeslips[opponentLaneIndex].won = false;
        } else if (!isBracket)
        {
          if (timeslips[0].finishTime + timeslips[0].reactionTime < timeslips[1].finishTime + timeslips[1].reactionTime)
          {
            timeslips[0].won = true;
            timeslips[1].won = false;
          } else
          {
            timeslips[0].won = false;
            timeslips[1].won = true;
          }
        } else if (timeslips[0].overUnderTime < 0 && timeslips[1].overUnderTime < 0)
        {
          if (timeslips[0].overUnderTime > timeslips[1].overUnderTime)
          {
            timeslips[0].won = true;
            timeslips[1].won = false;
          }
          else
          {
            timeslips[0].won = false;
            timeslips[1].won = true;
          }

        } else if (timeslips[0].overUnderTime < 0)
        {
          timeslips[0].won = false;
          timeslips[1].won = true;
        }
        else if (timeslips[1].overUnderTime < 0)
        {
          timeslips[0].won = true;
          timeslips[1].won = false;
        } else if (total1 < total0)
        {
          timeslips[0].won = false;
          timeslips[1].won = true;
        } else
        {
          timeslips[0].won = true;
          timeslips[1].won = false;
        }
      }

      // Each lane gets a RACEOVER interval event before RaceComplete receives both slips.
      if (IntervalTime != null)
      {
        IntervalTime(0, timeslips[0], RunStage.RACEOVER);
      }

      if (IntervalTime != null)
      {
        IntervalTime(1, timeslips[1], RunStage.RACEOVER);
      }

      if (RaceComplete != null)
      {
        RaceComplete(timeslips);
      }
    }

    // In multiplayer, the auto-start countdown begins the first time exactly one lane is ready.
    // dqComplete stops it from restarting after disqualifications have been issued.
    if (GameState.currentRace != null && GameState.currentRace.type == RaceType.MULTIPLAYER && !dqComplete)
    {
      if ((autoStartReady[0] && !autoStartReady[1]) ||
          (autoStartReady[1] && !autoStartReady[0]))
      {
        if (!autoStartActivated)
        {
          autoStartBegin = Time.time;
          autoStartActivated = true;
        }
      }
    }

    if (autoStartActivated)
    {
      // Once both lanes are ready, the countdown is cancelled and the warning hidden.
      if (autoStartReady[0] && autoStartReady[1])
      {
        autoStartActivated = false;
        UIController.Instance.startWarning.SetActive(false);
      } else
      {
        // Example: countdown begun at 100 s, now 107 s, timer 16 s, leaving 9 s, so the warning
        // appears because the time is under 10 s.
        float timeRemaining = autoStartTimer - (Time.time - autoStartBegin);

        if (timeRemaining < 10f && !UIController.Instance.startWarning.activeSelf)
        {
          UIController.Instance.startWarning.SetActive(true);
        }

        // When time runs out, every lane still not ready gets the red bulb, RedLight, the
        // disqualified flag and DQ. The player's DQ panel is shown only if the player was one of
        // them.
        if (timeRemaining < 0f)
        {
          if (!autoStartReady[0])
          {
            timeslips[0].disqualified = true;
            if (RedLight != null)
            {
              RedLight(0);
            }
            LightOn(0, 6);
            disqualified[0] = true;
                        
            if (DQ != null)
            {
              DQ(0);
            }
          }

          if (!autoStartReady[1])
          {
            timeslips[1].disqualified = true;  
            if (RedLight != null)
            {
              RedLight(1);
            }
            LightOn(1, 6);
            disqualified[1] = true;
                        
            if (DQ != null)
            {
              DQ(1);
            }
          }

          if (disqualified[playerLaneIndex])
          {
            UIController.Instance.playerDQ.SetActive(true);
          }

          UIController.Instance.startWarning.SetActive(false);
          dqComplete = true;
          autoStartActivated = false;
        }
        else
        {
          UIController.Instance.startCountdown.text = Utility.Round(timeRemaining, 0).ToString();
        }
      }
    }
  }

  /// <summary>
  /// Called at each lane's launch. In a Test n Tune race with the ghost on, it starts recording and
  /// plays a loaded ghost.
  /// </summary>
  private void PlayReplay()
  {
    Debug.Log("RaceTiming.PlayReplay()");
    if (GameState.currentRace.type == RaceType.TESTNTUNE && RaceScreen.Instance.ghostOn)
    {
      UIController.Instance.replayManager.StartRecording();

      if (UIController.Instance.replayManagerReplay.replayLoaded)
      {
        UIController.Instance.replayManagerReplay.StartReplay();
      }
    }
  }

  /// <summary>
  /// The loop stops at the first lane below STAGED. A lane without a contact is skipped except in
  /// multiplayer, where the remote lane must reach STAGED through MultiplayerUpdate.
  /// </summary>
  private void CheckRaceStaged()
  {
    if (raceStage >= RaceStage.STAGED)
    {
      return;
    }

    bool allStaged = true;

    for(int n = 0; n < runStage.Length && allStaged; n++)
    {
      if (runStage[n] < RunStage.STAGED)
      {
        if (vehicleContact[n] != null || GameState.currentRace.type == RaceType.MULTIPLAYER)
        {
          allStaged = false;  
        }
      } 

    }

    if (allStaged)
    {
      raceStage = RaceStage.STAGED;
    }
  }

  /// <summary>
  /// Takes a remote lane's finished slip in place of the local one, and starts the clock that the
  /// 15 s and 20 s rules measure from.
  /// </summary>
  public void MultiplayerRunComplete(int laneIndex, Timeslip timeslip)
  {
    someoneDone = true;
    someoneDoneTime = Time.time;
    runComplete[laneIndex] = true;
    timeslips[laneIndex] = timeslip;
  }

  /// <summary>
  /// Applies a remote lane's tree and run stage received over the network. The lane is marked ready
  /// for the auto-start only when a Staged handler is attached, because that assignment sits inside
  /// the check.
  /// </summary>
  public void MultiplayerUpdate(TreeStatus treeStatus, RunStage runStage, Timeslip timeslip, int laneIndex)
  {
    this.treeStatus[laneIndex] = treeStatus;
    this.runStage[laneIndex] = runStage;

    if (Staged != null)
    {
      if (treeStatus == TreeStatus.PRESTAGED)
      {
        Staged(laneIndex, false);
      }

      if (treeStatus == TreeStatus.STAGED)
      {
        Staged(laneIndex, true);
        autoStartReady[laneIndex] = true;
      }
    }

    // Redraws that lane's bulbs from the received status.
    SetTreeLights(laneIndex, isProTree);
  }

  /// <summary>
  /// Example: with the line at z = 0, a contact at -0.4 prestages and one at -0.6 does not. The
  /// network status is sent only when a Staged handler exists.
  /// </summary>
  private void CheckPreStaged(int laneIndex)
  {
    if (vehicleContact[laneIndex] == null)
    {
      return;
    }

    if (vehicleContact[laneIndex].position.z > startingLine.position.z - .5f)
    {
      runStage[laneIndex] = RunStage.PRESTAGED;
      treeStatus[laneIndex] = TreeStatus.PRESTAGED;

      if (Staged != null)
      {
        Staged(laneIndex, false);

        if (MultiplayerManager.Instance != null && PhotonNetwork.connected)
        {
          MultiplayerManager.Instance.UpdateStatus(treeStatus[laneIndex], runStage[laneIndex], timeslips[laneIndex], laneIndex);  
        }
      }

      SetTreeLights(laneIndex, isProTree);
    }     
  }

  /// <summary>
  /// Staging means the contact is past the line's z. The lane then becomes ready for the auto-start
  /// and stores its position for the launch test.
  /// </summary>
  private void CheckStaged(int laneIndex)
  {
    if (vehicleContact[laneIndex] == null)
    {
      return;
    }

    if (vehicleContact[laneIndex].position.z > startingLine.position.z)
    {
      runStage[laneIndex] = RunStage.STAGED; // Each lane
      treeStatus[laneIndex] = TreeStatus.STAGED;
      stagedPosition[laneIndex] = vehicleContact[laneIndex].position.z;
      autoStartReady[laneIndex] = true;

      if (Staged != null)
      {
        Staged(laneIndex, true);

        if (MultiplayerManager.Instance != null && PhotonNetwork.connected)
        {
          MultiplayerManager.Instance.UpdateStatus(treeStatus[laneIndex], runStage[laneIndex], timeslips[laneIndex], laneIndex);  
        }
      }

      SetTreeLights(laneIndex, isProTree);
    }
  }

  /// <summary>
  /// Records the 60 ft, 660 ft, 1000 ft and finish times for one lane from its z offset to the
  /// starting line.
  /// </summary>
  private void CheckLane(int laneIndex)
  {
    if (vehicleContact[laneIndex] == null)
    {
      return;
    }

    float currentTime = Time.time;
    // Before launch, startTime is 0, so this is plain Time.time until the car leaves.
    float runningTime = currentTime - timeslips[laneIndex].startTime;

    // Get distance traveled.
    Vector3 diff = vehicleContact[laneIndex].position - startingLine.position;
    float distance = diff.z;

    // A mark counts only when the previous sample is below it and the current sample is above it.
    // Because of the else-if chain, at most one mark is handled per frame.
    if (previousDistance[laneIndex] < sixtyFootDistance && distance > sixtyFootDistance)
    {
      timeslips[laneIndex].sixtyFootTime = CorrectTime(distance, currentTime, sixtyFootDistance, laneIndex);

      if (IntervalTime != null)
      {
        IntervalTime(laneIndex, timeslips[laneIndex], RunStage.SIXTY);
      }
    }
    else if (previousDistance[laneIndex] < sixSixtyMPHTrapDistance && distance > sixSixtyMPHTrapDistance)
    {
      timeslips[laneIndex].trap660Time = CorrectTime(distance, currentTime, sixSixtyMPHTrapDistance, laneIndex);
    }
    else if (previousDistance[laneIndex] < sixSixtyFootDistance && distance > sixSixtyFootDistance)
    {
      timeslips[laneIndex].sixSixtyFootTime = CorrectTime(distance, currentTime, sixSixtyFootDistance, laneIndex);
      float diffTrap = timeslips[laneIndex].sixSixtyFootTime - timeslips[laneIndex].trap660Time;
      // Both traps are 60 ft long, so mph is (60 / t) × (60 / 88) = 3600 / (88t). Example: t = 0.5
      // s gives 81.8 before Utility.Round.
      timeslips[laneIndex].trap660MPH = Utility.Round((float)((60d / (diffTrap * 88d)) * 60d));

      if (IntervalTime != null)
      {
        IntervalTime(laneIndex, timeslips[laneIndex], RunStage.SIXSIXTY);
      }
    }
    else if (previousDistance[laneIndex] < thousandFootDistance && distance > thousandFootDistance)
    {
      timeslips[laneIndex].thousandFootTime = CorrectTime(distance, currentTime, thousandFootDistance, laneIndex);

      if (IntervalTime != null)
      {
        IntervalTime(laneIndex, timeslips[laneIndex], RunStage.THOUSAND);
      }
    }
    else if (previousDistance[laneIndex] < finishMPHTrapDistance && distance > finishMPHTrapDistance)
    {
      timeslips[laneIndex].trap1Time = CorrectTime(distance, currentTime, finishMPHTrapDistance, laneIndex);
    } 
    else if (previousDistance[laneIndex] < finishDistance && distance > finishDistance)
    {
      // realTimeFinish keeps the wall-clock moment, while finishTime is interpolated run time.
      timeslips[laneIndex].realTimeFinish = currentTime;
      timeslips[laneIndex].finishTime = CorrectTime(distance, currentTime, finishDistance, laneIndex);
      float diffTrap = timeslips[laneIndex].finishTime - timeslips[laneIndex].trap1Time;
      timeslips[laneIndex].trap1320MPH = Utility.Round((float)((60d / (diffTrap * 88d)) * 60d));

      if (IntervalTime != null)
      {
        IntervalTime(laneIndex, timeslips[laneIndex], RunStage.FINISHED);
      }

      runComplete[laneIndex] = true;
      
      // In multiplayer, a finish starts the someoneDone clock and sends the slip to the other
      // side.
      if (GameState.currentRace.type == RaceType.MULTIPLAYER)
      {
        someoneDone = true;
        someoneDoneTime = Time.time;
        MultiplayerManager.Instance.RunComplete(laneIndex, timeslips[laneIndex]);           
      }
    }

    // These are stored after the mark checks, because CorrectTime needs the previous frame's
    // values.
    previousDistance[laneIndex] = distance;
    previousTime[laneIndex] = currentTime;
    previousRunningTime[laneIndex] = runningTime;
  }

  /// <summary>
  /// Linear interpolation between the last two frames gives the moment the lane crossed
  /// targetDistance, measured from the run start. Example: previous 17 m at 1.00 s run time, now 19
  /// m one frame of 0.02 s later, target 18.288 m: fraction = 1.288 / 2 = 0.644, result 1.00 +
  /// 0.02 * 0.644 = 1.01288 s.
  /// </summary>
  private float CorrectTime(float currentDistance, float currentTime, float targetDistance, int laneIndex)
  {    
    // CheckLane's crossing test gives previous < target < current, so frameDistance is positive
    // and fraction lies between 0 and 1.
    float frameDistance = currentDistance - previousDistance[laneIndex];  
    float distanceToTarget = targetDistance - previousDistance[laneIndex];
    float frameTime = currentTime - previousTime[laneIndex];
    float fraction = distanceToTarget / frameDistance;

    // previousRunningTime is run time (since startTime), while frameTime is a wall-clock frame
    // delta, so the result is run time and not Time.time.
    return (previousRunningTime[laneIndex] + (frameTime * fraction));
  }

  /// <summary>
  /// Both handlers do nothing until triggeredTime is set.
  /// </summary>
  private void HandleTree(int laneIndex)
  {
    if (isProTree)
    {
      ProTree(laneIndex);  
    }
    else
    {
      FullTree(laneIndex);
    }
  }

  private void FullTree(int laneIndex)
  {
    if (triggeredTime[laneIndex] == 0)
    {
      return;
    }
    
    // Ambers step every 0.5 s from the trigger: ONE at 0.5, TWO at 1.0, THREE at 1.5, green at
    // 2.0. Example: triggered at 50.0, a frame at 51.2 shows TWO_AMBER.
    float diff = (Time.time - triggeredTime[laneIndex]);
    TreeStatus statusBefore = treeStatus[laneIndex];

    if (treeStatus[laneIndex] != TreeStatus.GREEN)
    {
      // The < guards rely on TreeStatus ordering the ambers in sequence and keep the status from
      // stepping back. A frame landing past 2.0 goes straight to green.
      if (diff >= 2f)
      {
        treeStatus[laneIndex] = TreeStatus.GREEN;
        greenTime[laneIndex] = Time.time;
        greenOn[laneIndex] = true;
      }
      else if ((diff >= 1.5f) && (treeStatus[laneIndex] < TreeStatus.THREE_AMBER))
      {
        treeStatus[laneIndex] = TreeStatus.THREE_AMBER;
      }
      else if ((diff >= 1f) && (treeStatus[laneIndex] < TreeStatus.TWO_AMBER))
      {
        treeStatus[laneIndex] = TreeStatus.TWO_AMBER;
      }
      else if ((diff >= .5f) && (treeStatus[laneIndex] < TreeStatus.ONE_AMBER))
      {
        treeStatus[laneIndex] = TreeStatus.ONE_AMBER;
      }
    }
      
    // Bulbs are redrawn only when the status changes, so events fire once per step.
    if (statusBefore != treeStatus[laneIndex])
    {
      SetTreeLights(laneIndex, false);
    }
  }

  private void ProTree(int laneIndex)
  {
    if (triggeredTime[laneIndex] == 0)
    {
      return;
    }
    
    // All ambers come on together at 0.5 s and green at 0.87 s, while GreenLightExpected announced
    // 0.9 s.
    float diff = (Time.time - triggeredTime[laneIndex]);
    TreeStatus statusBefore = treeStatus[laneIndex];

    if (treeStatus[laneIndex] != TreeStatus.GREEN)
    {
      if (diff >= .87f)
      {
        Debug.Log("Setting Green Pro: " + laneIndex);
        treeStatus[laneIndex] = TreeStatus.GREEN;
        greenTime[laneIndex] = Time.time;
        greenOn[laneIndex] = true;
      }
      else if ((diff >= .5f))
      {
        // This is reassigned every frame between 0.5 and 0.87 s, but the unchanged status causes
        // no redraw.
        treeStatus[laneIndex] = TreeStatus.THREE_AMBER;
      }
    }
      
    if (statusBefore != treeStatus[laneIndex])
    {
      SetTreeLights(laneIndex, true);
    }
  }

  /// <summary>
  /// Builds a lane's bulbs from its run stage and tree status, and fires YellowLight with 1 to 3
  /// and GreenLight once green is lit.
  /// </summary>
  private void SetTreeLights(int laneIndex, bool isPro)
  {
    // PRESTAGED and STAGED light the pre-stage and stage bulbs (0 and 1). The enum order must
    // keep WAITING, PRESTAGED, STAGED below the later stages.
    if (runStage[laneIndex] >= RunStage.PRESTAGED)
    {
      LightOn(laneIndex, 0);
    }
    
    if (runStage[laneIndex] >= RunStage.STAGED)
    {
      LightOn(laneIndex, 1);
    }
    
    if (treeStatus[laneIndex] == TreeStatus.ONE_AMBER)
    {
      LightOn(laneIndex, 2);

      if (YellowLight != null)
      {
        YellowLight(laneIndex, 1);
      }
    }
    
    if (treeStatus[laneIndex] == TreeStatus.TWO_AMBER)
    {
      // On a full tree one amber shows at a time: bulb 2 goes off as bulb 3 comes on.
      LightOff(laneIndex, 2);
      
      if(YellowLight != null)
      {
        YellowLight(laneIndex, 2);
      }

      LightOn(laneIndex, 3);
    }
    if (treeStatus[laneIndex] == TreeStatus.THREE_AMBER)
    {
      // A pro tree lights all three ambers at once, while a full tree moves the single lit amber
      // down from bulb 3 to bulb 4.
      if (isPro)
      {
        LightOn(laneIndex, 2);
        LightOn(laneIndex, 3);  
      }
      else
      {
        LightOff(laneIndex, 3);
      }

      if(YellowLight != null)
      {
        YellowLight(laneIndex, 3);
      }

      LightOn(laneIndex, 4);
    }
    // Green clears the ambers and lights bulb 5; the stage bulbs stay on.
    if (treeStatus[laneIndex] == TreeStatus.GREEN)
    {
      LightOff(laneIndex, 2);
      LightOff(laneIndex, 3);
      LightOff(laneIndex, 4);
      LightOn(laneIndex, 5);

      if(GreenLight != null)
      {
        GreenLight(laneIndex);
      }       
    }   
  }
    
  /// <summary>
  /// The red bulb 6 is cleared too, so a red light or DQ from the last race does not carry over.
  /// </summary>
  private void TreeLightsOff()
  {
    LightOff(0, 0);
    LightOff(0, 1);
    LightOff(0, 2);
    LightOff(0, 3);
    LightOff(0, 4);
    LightOff(0, 5);
    LightOff(0, 6);
    LightOff(1, 0);
    LightOff(1, 1);
    LightOff(1, 2);
    LightOff(1, 3);
    LightOff(1, 4);
    LightOff(1, 5);
    LightOff(1, 6);
  }

  /// <summary>
  /// Lane 0 maps to the left array and any other index to the right. Assigning the material swaps
  /// between the two shared bulb materials.
  /// </summary>
  private void LightOn(int laneIndex, int light)
  {
    if (laneIndex == 0)
    {
      leftLights[light].renderer.material = lightOn;
    } else
    {
      rightLights[light].renderer.material = lightOn;
    }
  }

  private void LightOff(int laneIndex, int light)
  {
    if (laneIndex == 0)
    {
      leftLights[light].renderer.material = lightOff;
    } else
    {
      rightLights[light].renderer.material = lightOff;
    }
  }
}
