/*
 * Records a target transform's position, rotation and time since recording began into three
 * parallel lists on each physics step while recording, then plays them back onto a separate replay
 * target. Playback turns elapsed replay time into a frame index and blends linearly toward the
 * next recorded position. Manual stepping works with playback stopped. The lists can be saved to,
 * and loaded from, comma-separated lines under the persistent data path, one frame per line. Every
 * read indexes all three lists with the same frame, so they must always stay the same length.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Globalization;

public class Replay : MonoBehaviour {
	public Transform recordTarget;
	public Transform replayTarget;
	public GameObject pathMarker;
	public LineRenderer lineRenderer;
	
	/// <summary>
	/// Set true after a file is read and false when the file is missing; nothing else here reads
	/// it.
	/// </summary>
	public bool replayLoaded = false;
	public float recordSpeed = 1f;
	public int replaySpeed = 1;
	public int frameSkip = 1;

	private bool recording = false;
	private bool replaying = false;
	
	// a component set to 1 replaces that component of the replayed position with positionOverrideValue
	public Vector3 overridePositions = new Vector3(0,0,0);
	public Vector3 positionOverrideValue = new Vector3(0,0,0);

	/// <summary>
	/// Shared frame index used by playback, stepping and saving position; Clear resets it to 0, and
	/// ShowFrame may move it forward.
	/// </summary>
	public int currentFrame = 0;
	private int lastFramePlayed = 0;

	/// <summary>
	/// Entry i of each list describes the same frame; the lists hold boxed Vector3, Quaternion and
	/// float values, and every read casts back to those types.
	/// </summary>
	public ArrayList positions = new ArrayList();
	public ArrayList rotations = new ArrayList();
	public ArrayList timeStamps = new ArrayList();

	float startedRecording = 0f;
	float startedReplaying = 0f;
	float replayTimeStampOffset = 0f;

	Vector3 lastVelocity = Vector3.zero;
	Vector3 previousCalculated = Vector3.zero;

	Queue<Vector3> velocityQueue = new Queue<Vector3>();
	Queue<Vector3> velocityQueue2 = new Queue<Vector3>();

	/// <summary>
	/// With no record target assigned, this object's own transform is recorded.
	/// </summary>
	private void Start() {
		if(recordTarget == null)
			recordTarget = transform;
	}

	/// <summary>
	/// Playback is time-driven, so each rendered frame ShowFrame picks the frame matching the
	/// current replay time.
	/// </summary>
	private void Update() {
		
		if(replaying) {
			
			if(currentFrame < positions.Count) {
				
				ShowFrame();	
				
			}
			
		}
		
	}
	
	/// <summary>
	/// Same guarded step as Update, so other code can advance playback on demand.
	/// </summary>
	public void IncrementReplay() {
		
		if(replaying) {
			
			if(currentFrame < positions.Count) {
				
				ShowFrame();	
				
			}
			
		}
		
	}

	private void FixedUpdate() {

		if(recording) {

			positions.Add(recordTarget.position);
			rotations.Add(recordTarget.rotation);
			// Stamps are relative to StartRecording, so the first one is near 0.
			timeStamps.Add(Time.time - startedRecording);

		}

	}

	/// <summary>
	/// Keeps currentFrame if its stamp is still ahead of replay time; otherwise it moves past every
	/// stamp at or below that time. Example: stamps 0, 0.02, 0.04 with time 0.03 go from frame 0 to
	/// frame 2; past the last stamp the result equals Count.
	/// </summary>
	private int DetermineFrame() {

		float timeStamp = (float)timeStamps[currentFrame];
		float time = Time.time - startedReplaying;

		if(timeStamp >= time) {

			return currentFrame;

		}else {

			while(currentFrame < timeStamps.Count && (float)timeStamps[currentFrame] <= time) {

				currentFrame++;

			}

			return currentFrame;

		}

	}

	/// <summary>
	/// Makes the target kinematic and gravity-free, and makes its collider a trigger, so physics
	/// does not fight positions set each frame. Needs a recorded stamp at currentFrame or the index
	/// throws. Example: resuming at a stamp of 2.5 when Time.time is 10 gives startedReplaying 7.5.
	/// </summary>
	public void StartReplay() {
		
		if(replayTarget.gameObject.rigidbody != null)
		{
			replayTarget.gameObject.rigidbody.useGravity = false;
			replayTarget.gameObject.rigidbody.isKinematic = true;
		}
		
		if(replayTarget.gameObject.collider != null)
		{
			replayTarget.gameObject.collider.isTrigger = true;
		}
		
		replayTarget.gameObject.SetActive(true);
		
		HandleAnimations("rig|Launch");
		
		replayTimeStampOffset = (float)timeStamps[currentFrame];

		// Replay time goes on from the current frame's stamp and is compared with recorded stamps,
		// which start at 0.
		startedReplaying = Time.time - replayTimeStampOffset;
		replaying = true;

	}
	
	/// <summary>
	/// Looks for the rider under the path "Car/bikerider" and plays the named clip; a missing rider
	/// is only logged.
	/// </summary>
	private void HandleAnimations(string animationName) {
		
		
		if(replayTarget != null) {
			
			Transform bikeRider = replayTarget.Find("Car/bikerider");
			
			if(bikeRider != null) {
				
				Debug.Log("AnimChildName: " + bikeRider.name);
				
				bikeRider.animation.Play(animationName);
				
			}else{
				
				Debug.Log("replayTarget Transform cannot find bikerider");
				
			}
			
		}
		
	}

	/// <summary>
	/// Stops playback first so time-driven updates do not override the manual step; advances only
	/// while a later frame exists.
	/// </summary>
	public void NextFrame() {

		if(replaying) StopReplay();

		if(currentFrame < positions.Count - 1) {

			currentFrame++;

			ShowFrame();

		}

	}

	/// <summary>
	/// Stops playback, then steps back one frame, never below 0.
	/// </summary>
	public void PreviousFrame() {

		if(replaying) StopReplay();

		if(currentFrame > 0) {

			currentFrame--;

			ShowFrame();

		}

	}

	/// <summary>
	/// Picks the time: elapsed replay time while playing, or the current frame's own stamp when
	/// stopped. It then walks currentFrame forward until that time lies between its stamp and the
	/// next. If two adjacent stamps are equal, the walk passes the first of them.
	/// </summary>
	public void ShowFrame() {

		float prevTimeStamp = (float)timeStamps[currentFrame];

		// Stepped frame by frame while stopped, the time is the current frame's own stamp.
		float time = replaying ? Time.time - startedReplaying : (float)timeStamps[currentFrame];
		
		while(true)
		{
			// The walk stops at Count - 2, and also when the time is before the first stamp, so
			// the index stays in range.
			if(currentFrame + 1 < timeStamps.Count - 1)
			{
				float nextTimeStamp = (float)timeStamps[currentFrame + 1];
				
				if(time < (float)timeStamps[0] || (time >= (float)timeStamps[currentFrame] && time < nextTimeStamp))
				{
					break;
				}
				else
				{
					currentFrame++;
				}
			}else{
				break;
			}
		}
		
		// Reread because the walk may have moved currentFrame.
		prevTimeStamp = (float)timeStamps[currentFrame];
		
		Vector3 posPrev = (Vector3)positions[currentFrame];
		
		// Example: overridePositions (0,1,0) with positionOverrideValue.y 0.5 pins every replayed
		// y at 0.5, while x and z follow the recording.
		if(overridePositions.x == 1f) {
			
			posPrev.x = positionOverrideValue.x;
			
		}
		
		if(overridePositions.y == 1f) {
			
			posPrev.y = positionOverrideValue.y;
			
		}
		
		if(overridePositions.z == 1f) {
			
			posPrev.z = positionOverrideValue.z;
			
		}

		Quaternion rotPrev = (Quaternion)rotations[currentFrame];
		
		// Blending happens only past frame 0 with at least two frames after the current one, so
		// the first and last frames snap to recorded positions.
		if(currentFrame > 0 && positions.Count-1 > currentFrame + 1) {
			
			float nextTimeStamp = (float)timeStamps[currentFrame + 1];
			
			// Example: stamps 1.00 and 1.02 with time 1.01 give 0.5. While stopped the time equals
			// the stamp, so the value is 0.
			float interpValue = (time - prevTimeStamp) / (nextTimeStamp - prevTimeStamp);
			
			Vector3 posNext = (Vector3)positions[currentFrame + 1];
			
			if(overridePositions.x == 1f) {
			
				posNext.x = positionOverrideValue.x;
			
			}
		
			if(overridePositions.y == 1f) {
			
				posNext.y = positionOverrideValue.y;
			
			}
		
			if(overridePositions.z == 1f) {
			
				posNext.z = positionOverrideValue.z;
			
			}
			
			if(interpValue < 0)
			{
				interpValue = 0;
			}
			
			Vector3 dif = posNext - posPrev;
			
			// Wheels spin by the gap between the two recorded positions times 25 degrees on each
			// call.
			RotateWheels(dif.magnitude * 25f);
			
			posPrev = Vector3.Lerp(posPrev, posNext, interpValue);
			
		}

		
		replayTarget.position = posPrev;
		
		replayTarget.rotation = rotPrev;
		
		lastFramePlayed = currentFrame;

	}

	public void StopReplay() {

		replaying = false;

		Debug.Log ("Stopping replay!");

	}

	public void StartRecording() {

		startedRecording = Time.time;

		recording = true;

		Debug.Log("Recording!");

	}

	public void StopRecording() {

		recording = false;

		Debug.Log("Not Recording!");

	}

	/// <summary>
	/// Writes one line per frame, overwriting persistentDataPath/fileName. Any exception is caught,
	/// so a failed write only skips the success log.
	/// </summary>
	public void Save(string fileName) {

		try {

			using(StreamWriter sw = new StreamWriter(Application.persistentDataPath+"/"+fileName)) {

				for(int i = 0; i < positions.Count; i++) {

					sw.WriteLine(SerializeInfo((Vector3)positions[i], (Quaternion)rotations[i], (float)timeStamps[i]));

				}

			}
			
			Debug.Log ("Saved replay file.");

		}catch {



		}

	}

	/// <summary>
	/// Each named wheel child must exist under the replay target, or the lookup throws.
	/// </summary>
	public void RotateWheels(float amount) {

		replayTarget.FindChild("wheelRR").FindChild("Whl Drag RR").Rotate(amount, 0, 0);
		replayTarget.FindChild("wheelRL").FindChild("Whl Drag RL").Rotate(amount, 0, 0);
		replayTarget.FindChild("wheelFR").FindChild("Whl Drag FR").Rotate(amount, 0, 0);
		replayTarget.FindChild("wheelFL").FindChild("Whl Drag FL").Rotate(amount, 0, 0);

	}

	/// <summary>
	/// Empties all three lists together so their indices stay aligned.
	/// </summary>
	public void Clear() {

		positions.Clear();
		rotations.Clear();
		timeStamps.Clear ();

		currentFrame = 0;

	}

	public void Load(string fileName) {

		Clear ();

		Debug.Log("Loading replay file: " + Application.persistentDataPath + "/" + fileName);
		
		if(File.Exists(Application.persistentDataPath + "/" + fileName))
		{
		

			using(StreamReader sr = new StreamReader(Application.persistentDataPath + "/" + fileName)) {
	
				string line = sr.ReadLine();
				
				int frame = 0;
				
				while(line != null) {
					
					if(frame % frameSkip == 0) {
					
						string[] fields = line.Split(',');
		
						positions.Add(DeserializePosition(fields));
						rotations.Add (DeserializeRotation(fields));
						timeStamps.Add(DeserializeTimeStamp(fields));
					
					}
					
					line = sr.ReadLine();
					
					frame++;
					
				}
	
			}
	
			
			//Should have valid replay
			replayLoaded = true;
			
			Debug.Log("Loaded replay file. Line count: " + positions.Count);
		}
else
{
	replayLoaded = false;
	Debug.Log("Replay file didn't exist");
	return;
}
		
	}

	/// <summary>
	/// Seven fields in the order x,y,z,ex,ey,ez,t, written in invariant culture to match the
	/// parsers. Example: position (1.5,0,3), angles (0,90,0) and time 1.234 give
	/// "1.5,0,3,0.0,90.0,0.0,1.23".
	/// </summary>
	private string SerializeInfo(Vector3 position, Quaternion rotation, float timeStamp) {

		string info = position.x.ToString(CultureInfo.InvariantCulture) + "," + position.y.ToString(CultureInfo.InvariantCulture) + "," + position.z.ToString(CultureInfo.InvariantCulture);
		
		string angleInfo = (rotation.eulerAngles.x).ToString("0.0", CultureInfo.InvariantCulture) + "," + rotation.eulerAngles.y.ToString("0.0", CultureInfo.InvariantCulture) + "," + rotation.eulerAngles.z.ToString("0.0", CultureInfo.InvariantCulture);

		return info + "," + angleInfo + "," + timeStamp.ToString("0.00", CultureInfo.InvariantCulture);

	}

	private Vector3 DeserializePosition(string[] data) {

		return new Vector3(float.Parse(data[0], CultureInfo.InvariantCulture), float.Parse(data[1], CultureInfo.InvariantCulture), float.Parse(data[2], CultureInfo.InvariantCulture));

	}

	private Quaternion DeserializeRotation(string[] data) {

		return Quaternion.Euler(float.Parse(data[3], CultureInfo.InvariantCulture), float.Parse(data[4], CultureInfo.InvariantCulture), float.Parse(data[5], CultureInfo.InvariantCulture));

	}

	private float DeserializeTimeStamp(string[] data) {

		return float.Parse(data[6], CultureInfo.InvariantCulture);

	}

	/// <summary>
	/// Enqueues before trimming, so once full the window holds period - 1 values. Example: with
	/// period 3, adding a third value drops the oldest and averages the remaining two.
	/// </summary>
	private Vector3 movingAverage(int period, Vector3 current, Queue<Vector3> queue)
	{
	    queue.Enqueue(current);
	    if (queue.Count >= period)
	    {
	        queue.Dequeue();
	    }
	    
		float x = 0, y = 0, z = 0;
		foreach (Vector3 val in queue)
	        {
	            x += val.x;
				y += val.y;
				z += val.z;
	        }
	    return new Vector3(x/queue.Count, y/queue.Count, z/queue.Count);
	}


}
