/*
 * Runs a six-character keypad screen whose Done button works in one of two ways. In remote mode,
 * it sends the entry to an unlock web service and applies the granted rewards. Otherwise, it joins
 * a listed multiplayer race whose password matches the entry. OnEnable clears the entry and resets
 * isRemote to false, so a caller that wants the remote path must set the flag after enabling the
 * screen. The static Instance refers to the screen that set it.
 */
using System.Collections;
using UnityEngine;

public class EnterPINScreen : MonoBehaviour
{
    public UILabel current;

    /// <summary>
    /// Set by Done just before MakeWebRequest starts, which reads it.
    /// </summary>
    private string url = string.Empty;

    public bool isRemote = false;
    public static EnterPINScreen Instance;

    void Start()
    {
        Instance = this;
    }

    public void OnEnable()
    {
        // OnEnable runs before Start, so this sets Instance on the first enable. Start then
        // assigns it again.
        if (Instance == null)
            Instance = this;

        Clear();
        isRemote = false;
    }

    #region UI Functions

    public void Backspace()
    {
        if (current.text.Length > 0)
        {
            current.text = current.text.Substring(0, current.text.Length - 1);
        }
    }

    public void Clear()
    {
        current.text = string.Empty;
    }

    public void Entry(string character)
    {
        // Caps the entry at six characters and allows only one decimal point.
        if (current.text.Length == 6)
            return;

        if (current.text.Contains(".") && character == ".")
            return;

        current.text += character;
    }

    public void Cancel()
    {
        gameObject.SetActive(false);
    }

    IEnumerator MakeWebRequest()
    {
        Debug.Log("Making request");
        WWW www = new WWW(url);

        // Yielding the request suspends the coroutine until the download finishes or fails.
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("Request failed: " + www.error);
            yield break;
        }

        string unlockString = www.text.Trim();
        int gold = 0;
        int cash = 0;
        int level = 0;
        int ads = 0;
        int membership = 0;

        string[] data = unlockString.Split(',');

        // The reply must split into at least five comma-separated fields. On a network error or a
        // short reply, nothing is granted and the screen stays open.
        if (data.Length < 5)
        {
            Debug.Log("Unexpected response: " + www.text);
            yield break;
        }

        // A field that fails to parse leaves its value at 0, so its grant is skipped. For example,
        // "10,0,5,1,0" gives 10 gold, career progress 5 and no ads.
        int.TryParse(data[0], out gold);
        int.TryParse(data[1], out cash);
        int.TryParse(data[2], out level);
        int.TryParse(data[3], out ads);
        int.TryParse(data[4], out membership);

        if (gold > 0)
            GameState.AddGold(gold);

        if (cash > 0)
            GameState.AddCash(cash);

        // Progress is set outright, not added to, so it can also move backward.
        if (level > 0)
            GameState.CareerProgress = level;

        if (ads > 0)
            GameState.EnableAds = false;

        if (membership > 0)
            GameState.IsMember = true;

        UIController.Instance.PopMessage("Success - thanks!");
        gameObject.SetActive(false);
        

        Debug.Log("Response: " + www.text);
    }

    public void Done()
    {
        Debug.Log("Done entering passcode");
        bool found = false;

        if (isRemote)
        {
            Debug.Log("Is Remote!");
            // The entry is URL-escaped before it goes into the query string.
            url = "https://www.unlock-service.example/NoLimit/Remote/RemoteV2.aspx?password=" + WWW.EscapeURL(current.text);
            StartCoroutine(MakeWebRequest());
        }
        else
        {
            foreach (MultiplayerRace m in MultiplayerManager.Instance.GetRaces())
            {
                string p = m.password;
                // Only races with a non-empty password that equals the entry are considered.
                if (m.password != null && m.password != string.Empty &&
                    p == current.text)
                {
                    // Supporter races require ads to be disabled already, and a refusal keeps this
                    // screen open.
                    if (m.multiplayerRaceType == MultiplayerRaceType.SUPPORTER && GameState.EnableAds)
                    {
                        UIController.Instance.BuyGold("You are not a VIP. To become a VIP, you must buy any gold package.");
                        return;
                    }

                    // The wager is refused only when neither cash nor its gold equivalent covers
                    // it.
                    if (m.payout > GameState.Cash && Utility.CashCostToGoldCost(m.payout) > GameState.Gold)
                    {
                        UIController.Instance.BuyGold("You don't have enough cash for that wager. You can buy gold to continue.");
                        gameObject.SetActive(false);
                        return;
                    }

                    Debug.Log("Found the race!!");
                    MultiplayerManager.Instance.JoinRace(m);
                    found = true;
                    gameObject.SetActive(false);
                }
            }

            if (!found)
            {
                UIController.Instance.PopMessage("Race not found!");
            }
        }
    }

    #endregion

    #region Entry buttons

    public void Entry1()
    {
        Entry("1");
    }

    public void Entry2()
    {
        Entry("2");
    }

    public void Entry3()
    {
        Entry("3");
    }

    public void Entry4()
    {
        Entry("4");
    }

    public void Entry5()
    {
        Entry("5");
    }

    public void Entry6()
    {
        Entry("6");
    }

    public void Entry7()
    {
        Entry("7");
    }

    public void Entry8()
    {
        Entry("8");
    }

    public void Entry9()
    {
        Entry("9");
    }

    public void Entry0()
    {
        Entry("0");
    }

    public void EntryPoint()
    {
        Entry(".");
    }

    #endregion
}
