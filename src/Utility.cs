/*
 * Mostly static helpers used across the game. They cover float rounding, digit strings,
 * grow-by-one array appends, price conversions, a moving average, and layer and component changes
 * over object hierarchies. There is also lowercase-hex MD5 hashing, plus wrappers that report
 * achievements and scores through GoogleGPGS.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

public class Utility : MonoBehaviour {
	
	public Utility()
	{
		
	}
	
	public static float Round(float value)
	{
		return Round (value, 3);
	}
	
	/// <summary>
	/// Every character is a digit from 0 to 9, since the integer Range excludes its maximum; a
	/// length of 0 or less gives an empty string.
	/// </summary>
	public static string RandomString(int length) {
		
		string randomString = string.Empty;
	
		for(int i = 0; i < length; i++) {
			
			randomString += Random.Range(0, 10);
			
		}
		
		return randomString;
	
	}
	
	/// <summary>
	/// Copies into a new array one element longer and puts the item last; the input array is left
	/// unchanged.
	/// </summary>
	public static GameObject[] AddToGameObjectArray(GameObject go, GameObject[] array) {
		
		GameObject[] newArray = new GameObject[array.Length + 1];
		
		array.CopyTo(newArray, 0);
		
		newArray[newArray.Length - 1] = go;
		
		return newArray;
		
	}
	
	public static int[] AddToIntArray(int data, int[] array) {
		
		int[] newArray = new int[array.Length + 1];
		
		array.CopyTo(newArray, 0);
		
		newArray[newArray.Length - 1] = data;
		
		return newArray;
		
	}
	
	/// <summary>
	/// A DataStore flag per id makes the unlock call go out at most once per device store; the flag
	/// is set after the call.
	/// </summary>
	public static void UnlockAchievement(string achievementID) {
		if(DataStore.GetInt ("AchievementSet_"+achievementID,0)==0)
		{
			GoogleGPGS.Instance().UnlockAchievement(achievementID);
			DataStore.SetInt ("AchievementSet_"+achievementID, 1);
		}
	}

	public static void SubmitScore(string leaderboardID, long score) {
		GoogleGPGS.Instance().SubmitScore(leaderboardID,  score);
	}
	
	public static MultiplayerRace[] AddToMultiplayerRaceArray(MultiplayerRace race, MultiplayerRace[] array) {
		
		MultiplayerRace[] newArray = new MultiplayerRace[array.Length + 1];
		
		array.CopyTo(newArray, 0);
		
		newArray[newArray.Length - 1] = race;
		
		return newArray;
		
	}
	
	/// <summary>
	/// Example: Round(2.34567f) uses 3 decimals, so power is 1000, 2345.67 rounds to 2346, and the
	/// result is 2.346.
	/// </summary>
	public static float Round (float value, int decimals)
	{
		float power = Mathf.Pow(10f, decimals);
		
		return Mathf.Round(value * power)/power;
	}
	
	/// <summary>
	/// Members pay 80%, rounded: a cost of 125 becomes 100.
	/// </summary>
	public static int MemberDiscount(int cost) {
		
		if(GameState.IsMember) {
		
			return Mathf.RoundToInt(cost * 0.8f);	
		
		}else {
		
			return cost;
		
		}
		
	}
	
	/// <summary>
	/// One gold per 100 cash, rounded and clamped to 0 through 100000: 260 gives 3, and negative
	/// costs give 0.
	/// </summary>
	public static int CashCostToGoldCost(int cashCost) {
		
		return Mathf.Clamp(Mathf.RoundToInt(cashCost / 100f), 0, 100000);	
		
	}
	
	/// <summary>
	/// Trims before enqueueing, so the window holds up to period values; the caller keeps the queue
	/// between calls. Example: period 3 with queue {1,2,3} and current 6 averages {2,3,6} to about
	/// 3.67.
	/// </summary>
	public static float MovingAverage(int period, float current, Queue<float> queue) 
	{
	    if (queue.Count >= period)
	    {
	        queue.Dequeue();
	    }
	    
	    queue.Enqueue(current);
		
		float total = 0;
		
		foreach (float val in queue)
        {
            total += val;
        }
		
		return total/queue.Count;
	    
	}
	
	/// <summary>
    /// Recursively sets the given layer on all children objects of the given root object.
    /// </summary>
    /// <param name="gameObject">The root game object.</param>
    /// <param name="layer">The layer to set on all children of the root.</param>
    public static void SetLayer (GameObject gameObject, int layer) 
	{
        // Children are set before the root.
        foreach (Transform child in gameObject.transform) {
            SetLayer(child.gameObject, layer);
        }
 
        gameObject.layer = layer;
    }
	
	/// <summary>
	/// Destroys every MonoBehaviour except ApplyVehicleStyle, WheelieBar and CustomWheel. Built-in
	/// components such as renderers and colliders are not MonoBehaviours and stay. Destroy takes
	/// effect at the end of the frame.
	/// </summary>
	public static void RemoveAllComponents(GameObject gameObject, bool recursive)
	{
		if(recursive)
		{
			foreach (Transform child in gameObject.transform) {
            	RemoveAllComponents(child.gameObject, recursive);
        	}
		}
			
		
		foreach(MonoBehaviour component in gameObject.GetComponents<MonoBehaviour>())
		{
			//clean up components that aren't required in the replay
			if(component.GetType() != typeof(ApplyVehicleStyle) && component.GetType() != typeof(WheelieBar) && component.GetType() != typeof(CustomWheel))
			{
				GameObject.Destroy(component);
			}
			
		}
	}
	
	/// <summary>
	/// Exact string comparison, so hash must be the 32-character lowercase hex that MD5 produces.
	/// </summary>
	public static bool HashMatch (string check, string hash) 
	{
		
        if (Utility.MD5(check) == hash) 
		{
            return true;
        } 
		else 
		{
            return false;
        }
	
	}
	
	/// <summary>
	/// An instance version of SetLayer that sets the parent first and skips null objects or
	/// children.
	/// </summary>
	public void SetLayerRecursively (GameObject obj, int newLayer)
    {
        if (null == obj)
        {
            return;
        }

        obj.layer = newLayer;

        foreach (Transform child in obj.transform) 
        {
            if (null == child) 
            {
                continue;
            }
            SetLayerRecursively(child.gameObject, newLayer);
        }
    }
	
	/// <summary>
	/// Hashes the UTF-8 bytes and writes each of the 16 bytes as two lowercase hex digits, giving
	/// 32 characters.
	/// </summary>
	public static string MD5(string data)
	{
		UTF8Encoding encoder = new UTF8Encoding();
		byte[] bytes = encoder.GetBytes(data);
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] hash = md5.ComputeHash(bytes);
		string output = string.Empty;
		for (int idx = 0; idx < hash.Length; ++idx)
		{
			output += System.Convert.ToString(hash[idx], 16).PadLeft(2, '0');
		}
		return output.PadLeft(32, '0');
	}


}
