/*
 * Runs the post-race results screen. When the screen is enabled, it counts the race for this
 * session, decides whether to show or preload an interstitial ad, and shows or hides the
 * reward-video button. Populate receives the lane timeslips. It raises the persistent race count,
 * submits leaderboard scores and achievements, fills the player and opponent columns and wears
 * down the engine and tires. It then writes a career note, settles cash by race type and picks the
 * retry or next-race button. SetAchievements reads the timeslips field, so Populate stores the
 * array before calling it.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class DisplayResults : MonoBehaviour
{
    public RaceTiming timing;

    /// <summary>
    /// Indexed by lane, not by column; RaceTiming.Instance.playerLaneIndex picks the player's slip
    /// everywhere in this class.
    /// </summary>
    public Timeslip[] timeslips;

    /// <summary>
    /// Only StartTuning reads this, as the lane for a test-and-tune rerun.
    /// </summary>
    public int myLane = 0;
    public int theirLane = 1;

    /// <summary>
    /// Each label array is indexed by column: 0 holds the player's times and 1 holds the
    /// opponent's, as PopulateSlip writes them.
    /// </summary>
    public UILabel[] dialIn;
    public UILabel[] rt;
    public UILabel[] sixty;
    public UILabel[] sixSixtyET;
    public UILabel[] sixSixtyMPH;
    public UILabel[] quarterET;
    public UILabel[] quarterMPH;
    public UILabel[] overUnder;

    public UILabel wonLost;
    public UILabel margin;
    public UILabel them;

    public UILabel totalWinnings;
    public UILabel payout;
    public UILabel sponsorBonus;
    public UILabel note;
    public UILabel engineState;
    public UILabel tiresState;
    public UILabel repairCost;
    public UILabel repairCostGold;

    public UILabel myName;
    public UILabel theirName;

    public UIButton sendRep;

    public GameObject watchVideo;
    public GameObject nextRace;
    public GameObject retry;
    public GameObject tune;
    public GameObject ybLogo;
    public GameObject bangShiftLogo;
    public GameObject raceIQLogo;
    public GameObject repair;
    public UILabel sponsorText;

    public GameObject sponsorWindow;

    public void OnEnable()
    {

        // This session counter sets the ad cadence below. It is incremented before the checks, so
        // the first results screen sees 1.
        GameState.sessionRaceCount++;

        // Ads every other race
        if (GameState.EnableAds)
        {
            // Marks whether the Unity branch already showed something, so the fallback block below
            // does not also show or load an ad on the same race.
            bool adShown = false;

            // More video ads
            if (UIController.Instance.adProvider == AdProvider.Unity)
            {
                // With the Unity provider, this shows an ad on every even session count (2, 4,
                // 6…), whichever of the two tests matches.
                if (GameState.sessionRaceCount % 4 == 0 || GameState.sessionRaceCount % 2 == 0)
                {
                    if (Advertisement.isReady())
                    {
                        Advertisement.Show();
                    }
                    else
                    {
                        // Uses an AdMob interstitial when no Unity ad is ready, so an ad still
                        // appears on that race.
                        AdmobAd.Instance().ShowInterstitialAd();
                    }
                    adShown = true;
                }
            }

            // For the other providers, even counts show an ad (only AdMob shows one here) and odd
            // counts preload one. For example, race 3 loads and race 4 shows.
            if (!adShown)
            {
                if (GameState.sessionRaceCount % 2 == 0)
                {
                    Debug.Log("Showing ad");

                    if (UIController.Instance.adProvider == AdProvider.Admob)
                    {
                        AdmobAd.Instance().ShowInterstitialAd();
                    }
                }
                else
                {
                    if (UIController.Instance.adProvider == AdProvider.Admob)
                    {
                        AdmobAd.Instance().LoadInterstitialAd(true);
                    }
                    else if (UIController.Instance.adProvider == AdProvider.Amazon)
                    {
                        AdmobAd.Instance().LoadInterstitialAd(true);
                        AmazonAds.loadInterstitialAd(20000);
                    }
                    else if (UIController.Instance.adProvider == AdProvider.Unity)
                    {
                        AdmobAd.Instance().LoadInterstitialAd(true);
                    }
                }
            }
        }

        // Cleared every time results open, whatever the race type.
        MultiplayerManager.Instance.currentRoomOptions = null;

        // The reward button is visible only if a Unity ad is ready at the moment the screen opens.
        // WatchVideo hides it again after a finished view.
        if (Advertisement.isReady())
        {
            watchVideo.SetActive(true);
        }
        else
        {
            watchVideo.SetActive(false);
        }
    }

    public void WatchVideo()
    {
        ShowOptions opt = new ShowOptions();
        // Pauses the game while the video plays, so the results screen does not keep running
        // underneath it.
        opt.pause = true;
        opt.resultCallback = (ShowResult result) =>
        {
            if (result == ShowResult.Finished)
            {
                // Random.Range with ints excludes the upper bound, so the reward is 5 to 10 gold
                // inclusive.
                int randAmt = UnityEngine.Random.Range(5, 11);
                GameState.AddGold(randAmt);
                UIController.Instance.PopMessage("You earned " + randAmt.ToString() + " gold!");
                watchVideo.SetActive(false);
            }
            else
            {
                // Any result other than Finished, including Skipped, earns nothing and leaves the
                // button visible for another try.
                UIController.Instance.PopMessage("No gold earned. Video failed or skipped.");
            }
        };
        Advertisement.Show(null, opt);
    }

    void LeaveRoom()
    {
        // Leaves the network room only when in one, but always clears the cars.
        if (PhotonNetwork.inRoom)
        {
            PhotonNetwork.LeaveRoom();
        }

        UIController.Instance.ClearCars();
    }

    public void Tune()
    {
        UIController.Instance.ShowScreen("Tune");
    }

    public void NextRace()
    {
        // Treats the current race's id as the array index of the next career race. Once the id
        // reaches the array length, the button does nothing.
        if (GameState.currentRace.id < Race.CareerRaces.Length)
        {
            GameState.currentRace = Race.CareerRaces[GameState.currentRace.id];
            // Range(0, 2) picks lane 0 or 1 at random for the new race.
            UIController.Instance.StartRace(UnityEngine.Random.Range(0, 2), true);
        }
    }

    public void RetryRace()
    {
        // Career-type retries start in a random lane, while a test-and-tune retry goes through
        // StartTuning in the player's configured lane. Other types, such as multiplayer and quick,
        // do nothing here.
        if (GameState.currentRace.type == RaceType.SINGLE ||
            GameState.currentRace.type == RaceType.CHAMPIONSHIP ||
            GameState.currentRace.type == RaceType.HIREDGUN ||
            GameState.currentRace.type == RaceType.SPONSORSHIP)
        {
            UIController.Instance.StartRace(UnityEngine.Random.Range(0, 2), true);
        }

        if (GameState.currentRace.type == RaceType.TESTNTUNE)
        {
            StartTuning();
        }
    }

    public void CloseSponsorWindow()
    {
        sponsorWindow.SetActive(false);
    }

    public void StartTuning()
    {
        UIController.Instance.StartRace(this.myLane, false);
    }

    public void Repair()
    {
        // Repairs first, then refreshes the labels so the shown percentages and costs reflect the
        // repaired state.
        UIController.Instance.RepairNow();
        SetVehicleState();
    }

    public void SetVehicleState()
    {
        // The percentage is scaled by 100 and rounded, so 0.756 shows as "76%".
        engineState.text = Mathf.RoundToInt(GameState.EngineStatePercentage * 100).ToString() + "%";
        tiresState.text = Mathf.RoundToInt(GameState.TireStatePercentage * 100).ToString() + "%";
        // The "$0" custom format prints whole dollars with no grouping, so 1234.6 shows as
        // "$1235".
        repairCost.text = GameState.RepairCosts.ToString("$0");

        // The gold equivalent of the repair cost is worked out only for a non-tutorial race with a
        // current vehicle.
        if (!GameState.currentRace.isTutorial && GameState.CurrentVehicle != null)
        {
            repairCostGold.text = Utility.CashCostToGoldCost(GameState.RepairCosts).ToString();
        }
        else
        {
            repairCostGold.text = "$0.00";
        }
    }

    public void SetAchievements()
    {
        // Platform and sign-in guard: leaderboards and achievements are only sent through Google
        // Play Games when enabled and signed in.
        if (GameState.isAmazon || GameState.isIOS || !GameState.EnableGooglePlay || !GoogleGPGS.Instance().IsUserLoggedIn())
        {
            Debug.Log("User not logged in, or GPGS disabled... not doing achievements..");
            return;
        }

        // Converts seconds to a long of thousandths for the leaderboard. The cast truncates, so a
        // rounded 10.235 s becomes 10235.
        long bestEt = (long)(Utility.Round(timeslips[RaceTiming.Instance.playerLaneIndex].finishTime, 3) * 1000);
        long bestQuarterTrap = (long)(Utility.Round(timeslips[RaceTiming.Instance.playerLaneIndex].trap1320MPH, 3) * 1000);

        // Rejects runs under 5 s (5000) or with a trap above 300 mph (300000). This return also
        // skips the race-count board and every achievement for that run.
        if (bestEt < 5000 || bestQuarterTrap > 300000) //if not a vaild run, return
            return;

        // Hired-gun runs are left off every ET board. The ET achievements further down are skipped
        // for them too.
        if (GameState.currentRace.type != RaceType.HIREDGUN)
        {
            Utility.SubmitScore("LEADERBOARD_BEST_ET_ID", bestEt);
            Utility.SubmitScore("LEADERBOARD_QUARTER_MILE_TRAP_SPEED_ID", bestQuarterTrap);

            // Only one power-adder board gets the time: the first match in the order blower,
            // turbo, nitrous, else naturally aspirated.
            if (GameState.CurrentVehicle.hasBlower)
            {
                Utility.SubmitScore("LEADERBOARD_SUPERCHARGED_ID", bestEt);
            }
            else if (GameState.CurrentVehicle.hasTurbo)
            {
                Utility.SubmitScore("LEADERBOARD_TURBO_ID", bestEt);
            }
            else if (GameState.CurrentVehicle.hasNitrous)
            {
                Utility.SubmitScore("LEADERBOARD_NITROUS_OXIDE_ID", bestEt);
            }
            else
            {
                Utility.SubmitScore("LEADERBOARD_NATURALLY_ASPIRATED_ID", bestEt);
            }

            // Three tire names must match exactly, while slicks match by substring. A tire name
            // matching none of them submits to no tire board.
            if (GameState.CurrentVehicle.tires == "Supersport")
            {
                Utility.SubmitScore("LEADERBOARD_SUPER_SPORT_ID", bestEt);
            }
            else if (GameState.CurrentVehicle.tires == "Ultra")
            {
                Utility.SubmitScore("LEADERBOARD_ULTRA_Z_ID", bestEt);
            }
            else if (GameState.CurrentVehicle.tires == "Drag Radial")
            {
                Utility.SubmitScore("LEADERBOARD_DRAG_RADIALS_ID", bestEt);
            }
            else if (GameState.CurrentVehicle.tires.Contains("Race Slick"))
            {
                Utility.SubmitScore("LEADERBOARD_RACE_SLICKS_ID", bestEt);
            }
        }

        // Populate raises RaceCount before calling this method, so the switch sees the current
        // race. The milestones use exact equality and unlock only on the race that hits each
        // count.
        Utility.SubmitScore("LEADERBOARD_RACES_RUN_ID", GameState.RaceCount);

        switch (GameState.RaceCount)
        {
            case 10:
                Utility.UnlockAchievement("ACHIEVEMENT_ROOKIE_RACER_ID");
                break;
            case 30:
                Utility.UnlockAchievement("ACHIEVEMENT_CLUB_RACER_ID");
                break;
            case 50:
                Utility.UnlockAchievement("ACHIEVEMENT_AMATEUR_RACER_ID");
                break;
            case 75:
                Utility.UnlockAchievement("ACHIEVEMENT_PART_TIME_RACER_ID");
                break;
            case 100:
                Utility.UnlockAchievement("ACHIEVEMENT_FULL_TIME_RACER_ID");
                break;
            case 150:
                Utility.UnlockAchievement("ACHIEVEMENT_PRIVATE_RACER_ID");
                break;
            case 200:
                Utility.UnlockAchievement("ACHIEVEMENT_SPONSORED_RACER_ID");
                break;
            case 250:
                Utility.UnlockAchievement("ACHIEVEMENT_PROFESSIONAL_RACER_ID");
                break;
            case 300:
                Utility.UnlockAchievement("ACHIEVEMENT_FACTORY_RACER_ID");
                break;
            case 400:
                Utility.UnlockAchievement("ACHIEVEMENT_HIRED_GUN_RACER_ID");
                break;
            case 500:
                Utility.UnlockAchievement("ACHIEVEMENT_DECORATED_RACER_ID");
                break;
        }

        if (GameState.currentRace.type != RaceType.HIREDGUN)
        {
            // Only the fastest matching band unlocks, so a 5.8 s run gets the 6-second achievement
            // alone. Runs of 11 s or more get none.
            if (timeslips[RaceTiming.Instance.playerLaneIndex].finishTime < 6.000f)
            {
                Utility.UnlockAchievement("ACHIEVEMENT_6_SEC_ID");
            }
            else if (timeslips[RaceTiming.Instance.playerLaneIndex].finishTime < 7.000f)
            {
                Utility.UnlockAchievement("ACHIEVEMENT_7_SEC_ID");
            }
            else if (timeslips[RaceTiming.Instance.playerLaneIndex].finishTime < 8.000f)
            {
                Utility.UnlockAchievement("ACHIEVEMENT_8_SEC_ID");
            }
            else if (timeslips[RaceTiming.Instance.playerLaneIndex].finishTime < 9.000f)
            {
                Utility.UnlockAchievement("ACHIEVEMENT_9_SEC_ID");
            }
            else if (timeslips[RaceTiming.Instance.playerLaneIndex].finishTime < 10.000f)
            {
                Utility.UnlockAchievement("ACHIEVEMENT_10_SEC_ID");
            }
            else if (timeslips[RaceTiming.Instance.playerLaneIndex].finishTime < 11.000f)
            {
                Utility.UnlockAchievement("ACHIEVEMENT_11_SEC_ID");
            }
        }

        if (GameState.currentRace.type == RaceType.HIREDGUN && timeslips[RaceTiming.Instance.playerLaneIndex].won)
        {
            Utility.UnlockAchievement("ACHIEVEMENT_HIRED_GUN_WIN_ID");
        }

        if (GameState.currentRace.type == RaceType.SPONSORSHIP && timeslips[RaceTiming.Instance.playerLaneIndex].won)
        {
            Utility.UnlockAchievement("ACHIEVEMENT_SPONSORSHIP_WIN_ID");
        }

        // Needs a reaction time of exactly zero.
        if (timeslips[RaceTiming.Instance.playerLaneIndex].reactionTime == 0)
        {
            Utility.UnlockAchievement("ACHIEVEMENT_PERFECT_START_ID");
        }

        if (GameState.currentRace.type == RaceType.CHAMPIONSHIP && timeslips[RaceTiming.Instance.playerLaneIndex].won)
        {
            // Each regional championship achievement is tied to one fixed race id. Championship
            // wins with any other id unlock nothing.
            switch (GameState.currentRace.id)
            {
                case 9:
                    Utility.UnlockAchievement("ACHIEVEMENT_CALIFORNIA_CHAMPIONSHIP_ID");
                    break;
                case 17:
                    Utility.UnlockAchievement("ACHIEVEMENT_MID_ATLANTIC_CHAMPIONSHIP_ID");
                    break;
                case 30:
                    Utility.UnlockAchievement("ACHIEVEMENT_MID_WEST_CHAMPIONSHIP_ID");
                    break;
                case 46:
                    Utility.UnlockAchievement("ACHIEVEMENT_NORTHEAST_CHAMPIONSHIP_ID");
                    break;
                case 68:
                    Utility.UnlockAchievement("ACHIEVEMENT_NORTHWEST_CHAMPIONSHIP_ID");
                    break;
                case 92:
                    Utility.UnlockAchievement("ACHIEVEMENT_SOUTH_CHAMPIONSHIP_ID");
                    break;

            }
        }
    }

    public void Populate(Timeslip[] timeslips)
    {
        // Incremented before SetAchievements so the race-count milestones include this race.
        GameState.RaceCount++;
        sponsorWindow.SetActive(false);

        // Stored before SetAchievements, which reads this field rather than the parameter.
        this.timeslips = timeslips;
        SetAchievements();

        // A negative reaction time in either lane replaces the margin with "Redlight". This check
        // indexes both slots, so two slips are expected here.
        if (timeslips[1].reactionTime < 0f || timeslips[0].reactionTime < 0f)
        {
            margin.text = "Redlight";
        }

        else
        {
            margin.text = Utility.Round(timeslips[RaceTiming.Instance.playerLaneIndex].margin).ToString();
        }

        // The opponent is whichever of lanes 0 and 1 the player is not in.
        int opponentLaneIndex = 1;
        if (RaceTiming.Instance.playerLaneIndex == 0)
        {
            opponentLaneIndex = 1;
        }
        else
        {
            opponentLaneIndex = 0;
        }

        // hide names
        myName.gameObject.SetActive(false);
        // Names stay hidden unless the multiplayer branch below shows them again.
        theirName.gameObject.SetActive(false);

        // The player always fills column 0, whatever lane they raced in.
        PopulateSlip(timeslips[RaceTiming.Instance.playerLaneIndex], 0);
        // The repair button is hidden for hired-gun races, which also skip wear below.
        repair.SetActive(GameState.currentRace.type != RaceType.HIREDGUN);

        if (timeslips.Length > 1)
        {
            PopulateSlip(timeslips[opponentLaneIndex], 1);
        }

        // Wear applies to every race except tutorials, test-and-tune, hired gun and free
        // multiplayer (payout 0).
        if (!GameState.currentRace.isTutorial && GameState.currentRace.type != RaceType.TESTNTUNE && GameState.currentRace.type != RaceType.HIREDGUN)
        {
            bool isFreeMultiplayer = false;
            if (GameState.currentRace.type == RaceType.MULTIPLAYER && GameState.currentRace.payout == 0)
                isFreeMultiplayer = true;

            if (!isFreeMultiplayer)
            {
                if (RaceTiming.Instance.playerCarController.blewUp)
                {
                    // A blown engine drops straight to zero. Otherwise the engine and tires each
                    // lose one step per race.
                    GameState.EngineState = 0;
                }
                else
                {
                    GameState.EngineState--;
                }

                GameState.TireState--;
            }
        }

        SetVehicleState();

        // Overwrites the percentages SetVehicleState just wrote, showing "--" for tutorials and
        // hired-gun races.
        if (!GameState.currentRace.isTutorial && GameState.currentRace.type != RaceType.HIREDGUN)
        {
            engineState.text = Mathf.RoundToInt(GameState.EngineStatePercentage * 100).ToString() + "%";
            tiresState.text = Mathf.RoundToInt(GameState.TireStatePercentage * 100).ToString() + "%";
        }
        else
        {
            engineState.text = "--";
            tiresState.text = "--";
        }

        sendRep.gameObject.SetActive(false);

        if (GameState.currentRace.type == RaceType.SINGLE ||
            GameState.currentRace.type == RaceType.CHAMPIONSHIP ||
            GameState.currentRace.type == RaceType.HIREDGUN ||
            GameState.currentRace.type == RaceType.SPONSORSHIP)
        {
            if (!GameState.currentRace.isTutorial)
            {
                if (timeslips[RaceTiming.Instance.playerLaneIndex].won)
                {
                    // Progress advances only when this race is at or beyond the current progress.
                    // For example, progress 12 on race id 12 with unlockCount 1 becomes 13, while
                    // replaying race 10 leaves it at 12.
                    if (GameState.CareerProgress <= GameState.currentRace.id)
                    {
                        GameState.CareerProgress += GameState.currentRace.unlockCount;
                    }

                    retry.SetActive(false);
                    nextRace.SetActive(true);

                    // A value of -1 marks "not found" for each kind of special race in the current
                    // group.
                    int champsLeft = -1;
                    int sponsLeft = -1;
                    int hireLeft = -1;

                    // Scans forward from index id, which NextRace treats as the next race. For
                    // hired gun and sponsorship, the first same-group match fixes the distance.
                    // For championship, each match overwrites it, so the last one counts and gets
                    // +1. Example: current id 5 with a same-group hired gun at index 7 gives 2,
                    // and a championship at index 9 gives 5.
                    for (int raceIndex = GameState.currentRace.id; raceIndex < (Race.CareerRaces.Length); raceIndex++)
                    {
                        if (Race.CareerRaces[raceIndex].type == RaceType.HIREDGUN)
                        {
                            if (Race.CareerRaces[raceIndex].groupID == GameState.currentRace.groupID)
                            {
                                if (hireLeft == -1)
                                {
                                    hireLeft = raceIndex - GameState.currentRace.id;
                                }
                            }
                        }

                        if (Race.CareerRaces[raceIndex].type == RaceType.CHAMPIONSHIP)
                        {
                            if (Race.CareerRaces[raceIndex].groupID == GameState.currentRace.groupID)
                            {
                                champsLeft = raceIndex - GameState.currentRace.id + 1;
                            }
                        }

                        if (Race.CareerRaces[raceIndex].type == RaceType.SPONSORSHIP)
                        {
                            if (Race.CareerRaces[raceIndex].groupID == GameState.currentRace.groupID)
                            {
                                if (sponsLeft == -1)
                                {
                                    sponsLeft = raceIndex - GameState.currentRace.id;
                                }
                            }
                        }
                    }

                    // The note goes to a hired gun first, then sponsorship, then championship.
                    // When none of the three counts is positive, the note label is not written on
                    // this path.
                    if (hireLeft > 0)
                    {
                        note.text = FormatNote(RaceNote.GetNote("hiredgun").note, hireLeft);
                    }
                    else if (sponsLeft > 0)
                    {
                        note.text = FormatNote(RaceNote.GetNote("sponsorship").note, sponsLeft);
                    }
                    else if (champsLeft > 0)
                    {
                        note.text = FormatNote(RaceNote.GetNote("championship").note, champsLeft);
                    }
                }
                else
                {
                    note.text = RaceNote.RandomTip;
                    retry.SetActive(true);
                    nextRace.SetActive(false);
                }
            }
            else
            {
                note.text = RaceNote.RandomTip;
            }
        }
        else
        {
            note.text = RaceNote.RandomTip;
        }

        // Multiplayer and quick races settle money here. The career and test-and-tune types fall
        // through to the branches below.
        if (GameState.currentRace.type == RaceType.MULTIPLAYER ||
            GameState.currentRace.type == RaceType.QUICK)
        {
            // Show names
            if (GameState.currentRace.type == RaceType.MULTIPLAYER)
            {
                myName.gameObject.SetActive(true);
                theirName.gameObject.SetActive(true);
                myName.text = GameState.RacerName;

                theirName.text = MultiplayerManager.Instance.networkPlayerName;
            }

            if (!timeslips[RaceTiming.Instance.playerLaneIndex].won ||
                RaceTiming.Instance.disqualified[RaceTiming.Instance.playerLaneIndex])
            {
                // A disqualification shows "DQ" even if the slip is marked won, and it still takes
                // this loss path.
                if (RaceTiming.Instance.disqualified[RaceTiming.Instance.playerLaneIndex])
                {
                    margin.text = "DQ";
                }

                // Members see 80% of the wager as the loss, so 1000 shows as 800.
                int amountLost = GameState.currentRace.calculatedPayout;

                if (GameState.IsMember)
                    amountLost = Mathf.RoundToInt(amountLost * 0.8f);

                wonLost.text = "You lost!";
                sponsorBonus.text = "---";

                if (timeslips[opponentLaneIndex].finishTime < 5.000f) //indicates a loss with a DQ or red light.
                {
                    wonLost.text = "You won!";
                    payout.text = GameState.currentRace.calculatedPayout.ToString("$0,0");
                    totalWinnings.text = GameState.currentRace.calculatedPayout.ToString("$0,0");
                    // Credits the payout plus Utility.MemberDiscount of it, the same total the
                    // normal win branch credits.
                    GameState.AddCash((long)GameState.currentRace.calculatedPayout + (long)Utility.MemberDiscount(GameState.currentRace.calculatedPayout));
                }
                else if (amountLost <= GameState.Cash)
                {
                    totalWinnings.text = "-" + amountLost.ToString("$0,0");
                    payout.text = "-" + amountLost.ToString("$0,0");
                    // Don't substract here, it is done when the race starts
                }
                else //then go into debt
                {
                    totalWinnings.text = "-" + Utility.CashCostToGoldCost(amountLost) + "g";
                    payout.text = "-" + Utility.CashCostToGoldCost(amountLost) + "g";
                }
            }
            else
            {
                // A disqualified opponent shows "DQ" in the margin while the player is still paid
                // as the winner.
                if (RaceTiming.Instance.disqualified[opponentLaneIndex])
                {
                    margin.text = "DQ";
                }

                wonLost.text = "You won!";
                sponsorBonus.text = "---";
                payout.text = GameState.currentRace.calculatedPayout.ToString("$0,0");
                totalWinnings.text = GameState.currentRace.calculatedPayout.ToString("$0,0");
                Debug.Log("Adding: " + GameState.currentRace.calculatedPayout);
                GameState.AddCash((long)GameState.currentRace.calculatedPayout + (long)Utility.MemberDiscount(GameState.currentRace.calculatedPayout));
            }
        }
        else if (!timeslips[RaceTiming.Instance.playerLaneIndex].won &&
            GameState.currentRace.type != RaceType.TESTNTUNE)
        {
            // Career losses show dashes and credit nothing.
            wonLost.text = "You lost!";
            sponsorBonus.text = "---";
            payout.text = "---";
            totalWinnings.text = "---";
        }
        else if (GameState.currentRace.type == RaceType.TESTNTUNE)
        {
            wonLost.text = "Nice run!";
            sponsorBonus.text = "---";
            payout.text = GameState.TUNE_PAYOUT.ToString("$0,0");
            // Test-and-tune always pays the fixed TUNE_PAYOUT, win or lose.
            GameState.AddCash(GameState.TUNE_PAYOUT);
            totalWinnings.text = GameState.TUNE_PAYOUT.ToString("$0,0");
        }
        else
        {
            // The career win total accumulates the stored sponsor bonuses plus the race payout,
            // then is credited once with AddCash.
            int total = 0;
            wonLost.text = "You won!";

            if (GameState.currentRace.sponsorName != null)
            {
                sponsorWindow.SetActive(true);
                // Stores this sponsor's per-win bonus under a "Sponsor_" key, so it is paid on
                // this and every later career win through the sum below.
                DataStore.SetInt("Sponsor_" + GameState.currentRace.sponsorName, GameState.currentRace.sponsorBonus);

                // The logo is chosen by exact sponsor name. A name matching none of the three
                // leaves the logo objects as they were.
                if (GameState.currentRace.sponsorName == "TorveTro.com")
                {
                    ybLogo.SetActive(true);
                    bangShiftLogo.SetActive(false);
                    raceIQLogo.SetActive(false);
                }

                if (GameState.currentRace.sponsorName == "LanmeTor.com")
                {
                    ybLogo.SetActive(false);
                    bangShiftLogo.SetActive(true);
                    raceIQLogo.SetActive(false);
                }

                if (GameState.currentRace.sponsorName == "TorveTro")
                {
                    ybLogo.SetActive(false);
                    bangShiftLogo.SetActive(false);
                    raceIQLogo.SetActive(true);
                }

                sponsorText.text = GameState.currentRace.sponsorName + " will now pay you a bonus of " + GameState.currentRace.sponsorBonus.ToString("$0") + " for each race win!";
            }
            else
            {
                sponsorWindow.SetActive(false);
            }

            // Only the three fixed sponsor keys are summed. A bonus stored under any other name is
            // never paid here.
            if (DataStore.GetInt("Sponsor_TorveTro.com") > 0 ||
                DataStore.GetInt("Sponsor_LanmeTor.com") > 0 ||
                DataStore.GetInt("Sponsor_TorveTro") > 0)
            {
                int sponsorTotal = DataStore.GetInt("Sponsor_TorveTro.com") +
                    DataStore.GetInt("Sponsor_LanmeTor.com") +
                    DataStore.GetInt("Sponsor_TorveTro");

                // Members get 10% more, rounded, so 500 becomes 550.
                if (GameState.IsMember)
                    sponsorTotal = Mathf.RoundToInt(sponsorTotal * 1.1f);

                total += sponsorTotal;

                sponsorBonus.text = sponsorTotal.ToString("$0");
            }
            else
            {
                sponsorBonus.text = "---";
            }

            total += GameState.currentRace.calculatedPayout;
            payout.text = GameState.currentRace.calculatedPayout.ToString("$0,0");
            totalWinnings.text = total.ToString("$0,0");
            GameState.AddCash(total);
        }

        // Final button state, set after and overriding the choice made in the career note block.
        // Test-and-tune always offers retry, while quick and multiplayer offer neither button.
        if (GameState.currentRace.type == RaceType.TESTNTUNE)
        {
            retry.SetActive(true);
            nextRace.SetActive(false);
        }
        else if (GameState.currentRace.type == RaceType.QUICK)
        {
            retry.SetActive(false);
            nextRace.SetActive(false);
        }
        else if (GameState.currentRace.type != RaceType.MULTIPLAYER)
        {
            if (timeslips[RaceTiming.Instance.playerLaneIndex].won)
            {
                retry.SetActive(false);
                nextRace.SetActive(true);
            }
            else
            {
                retry.SetActive(true);
                nextRace.SetActive(false);
            }
        }
        else
        {
            retry.SetActive(false);
            nextRace.SetActive(false);
        }
    }

    void AddRep()
    {
        // Reputation is sent only while in a network room, but the button is hidden in every case.
        if (PhotonNetwork.inRoom)
        {
            MultiplayerManager.Instance.SendRep();
        }
        sendRep.gameObject.SetActive(false);
    }

    string FormatNote(string noteText, int count)
    {
        // "#" becomes the count, and "[p]" becomes "s" only for counts above 1. For example, "#
        // race[p] left" reads "3 races left" for 3 and "1 race left" for 1.
        noteText = noteText.Replace("#", count.ToString());
        if (count > 1)
        {
            noteText = noteText.Replace("[p]", "s");
        }
        else
        {
            noteText = noteText.Replace("[p]", string.Empty);
        }

        return noteText;
    }

    void ClearTimes(int index)
    {
        dialIn[index].text = "---";
        rt[index].text = "---";
        sixty[index].text = "---";
        sixSixtyET[index].text = "---";
        sixSixtyMPH[index].text = "---";
        quarterET[index].text = "---";
        quarterMPH[index].text = "---";
        overUnder[index].text = "---";
        // Also resets the shared margin label, so clearing either column blanks the margin text
        // set earlier in Populate.
        margin.text = "---";
    }

    void PopulateSlip(Timeslip timeslip, int index)
    {
        // A finish time of zero means no run is recorded for this column, so every cell shows
        // dashes.
        if (timeslip.finishTime == 0f)
        {
            ClearTimes(index);
        }
        else
        {
            // Grudge multiplayer races hide all times, even for a finished run.
            if (GameState.currentRace is MultiplayerRace && ((MultiplayerRace)GameState.currentRace).multiplayerRaceType == MultiplayerRaceType.GRUDGE)
            {
                ClearTimes(index);
                return;
            }

            // Dial-in and over/under appear only for bracket career races and the bracket-style
            // multiplayer types. Every other race shows dashes in both cells.
            if (GameState.currentRace.isBracket || GameState.currentRace is MultiplayerRace &&
                ((((MultiplayerRace)GameState.currentRace).multiplayerRaceType == MultiplayerRaceType.BRACKET) ||
                (((MultiplayerRace)GameState.currentRace).multiplayerRaceType == MultiplayerRaceType.INDEX990) ||
                (((MultiplayerRace)GameState.currentRace).multiplayerRaceType == MultiplayerRaceType.INDEX690)))
            {
                overUnder[index].text = Utility.Round(timeslip.overUnderTime).ToString();
                dialIn[index].text = Utility.Round(timeslip.dialTime).ToString();

                // Puts the minus sign back when the rounded text of a negative dial time no longer
                // has one, so the value still reads as negative.
                if (timeslip.dialTime < 0f && !dialIn[index].text.Contains("-"))
                {
                    dialIn[index].text = "-" + dialIn[index].text;
                }
            }
            else
            {
                overUnder[index].text = "---";
                dialIn[index].text = "---";
            }

            rt[index].text = Utility.Round(timeslip.reactionTime).ToString();
            sixty[index].text = Utility.Round(timeslip.sixtyFootTime).ToString();
            sixSixtyET[index].text = Utility.Round(timeslip.sixSixtyFootTime).ToString();
            sixSixtyMPH[index].text = Utility.Round(timeslip.trap660MPH).ToString();
            quarterET[index].text = Utility.Round(timeslip.finishTime).ToString();
            quarterMPH[index].text = Utility.Round(timeslip.trap1320MPH).ToString();
        }
    }
}
