/*
 * Keeps world-level state for a session: a day counter that advances when the sky timeline wraps
 * past midnight, a static landmark list, and a floating origin. The host watches the raft's
 * horizontal distance from the origin. Past a limit, it sends a shift message to the other peers
 * and raises OnWorldOriginShiftEvent locally. Returning to the menu clears all static state.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Sirenix.OdinInspector;
using System;
using Steamworks;

[Serializable]
public class RecieverInfo
{
	public RadarSpawner radarSpawner;
	public Transform spawnPoint;
	public Vector3 spawnPosition;

	public bool HasSpawnPoint { get { return spawnPoint != null; } }
	/// <summary>
	/// A position of exactly Vector3.zero counts as unset.
	/// </summary>
	public bool HasSpawnPosition { get { return spawnPosition != Vector3.zero; } }
}

public class WorldManager : MonoBehaviour, SceneEventInterface
{
	// Delegates
	public delegate void OnWorldOriginShift(Vector3 shift);
	public static event OnWorldOriginShift OnWorldOriginShiftEvent;

	public static Action<int> DayCounterChange;
	static int dayCounter;
	public static int DayCounter
	{
		get { return dayCounter; }
		set
		{
			// Every assignment, including the reset to 0, notifies DayCounterChange.
			dayCounter = value;

			if (DayCounterChange != null)
			{
				DayCounterChange(dayCounter);
			}

		}
	}

	[SerializeField]
	Transform raft;
	[ReadOnly]
	public int shiftCounter;
	[ReadOnly]
	public int recievedShiftCount;

	[SerializeField]
	float shiftDistanceFromCenter = 2000f;

	public float MaxDistanceFromCenter
	{
		// Squared so it can be compared with sqrMagnitude without a square root; the default of
		// 2000 gives 4,000,000.
		get { return shiftDistanceFromCenter * shiftDistanceFromCenter; }
	}


	
	Network_Host network_host;
	Dravelin_Network network;

	float previousTime;

	[ReadOnly]
	public RecieverInfo recieverInfo = new RecieverInfo();

	void Start()
	{
		network = ComponentManager<Dravelin_Network>.Value;
		network_host = ComponentManager<Network_Host>.Value;
	}

	public static List<Landmark> AllLandmarks = new List<Landmark>();
	
	void Update()
	{
		/// Day counter
		float now = network_host.skyController.Azure_Timeline;
		// A day is counted only when one frame reads between 23 and 24 and the next reads below 1,
		// for example 23.98 then 0.02; a frame jump from 22.9 to 0.1 counts nothing.
		if (previousTime > 23 && previousTime < 24
			&& now < 1 && now >= 0)
		{
			DayCounter++;
		}
		previousTime = network_host.skyController.Azure_Timeline;

		/// Check raft's distance from center
		if (Dravelin_Network.IsHost)
		{
			Vector3 offset = raft.transform.position;
			offset.y = 0f;
			// A raft at (1500, y, 1400) gives 2,250,000 + 1,960,000 = 4,210,000, which is at least
			// 4,000,000 and triggers a shift.
			float distanceFromCenter = offset.sqrMagnitude;
			if (distanceFromCenter >= MaxDistanceFromCenter)
			{
				// Peers receive shiftCounter + 1, which matches the value that ResetToCenter then
				// gives shiftCounter on the host.
				network.RPC(new Message_WorldManager_Shift(Messages.WorldManager_ResetWorldToCenter, network_host, raft.transform.position, shiftCounter + 1), Target.Other, EP2PSend.k_EP2PSendReliable, NetworkChannel.Channel_Game);

				ResetToCenter(raft.transform.position);
			}
		}
	}

	public void ResetToCenter(float xOffset, float zOffset)
	{
		ResetToCenter(new Vector3(xOffset, 0f, zOffset));
	}

	public void ResetToCenter(Vector3 shift)
	{
		// The height is zeroed, so listeners only ever receive a horizontal shift.
		shift.y = 0;

		if (Dravelin_Network.IsHost)
		{
			shiftCounter++;
		}

		if (OnWorldOriginShiftEvent != null)
		{
			OnWorldOriginShiftEvent(shift);
		}
	}

	/// <summary>
	/// Forces the same shift as Update, without the distance or host check.
	/// </summary>
	public void ResetToCenter()
	{
		network.RPC(new Message_WorldManager_Shift(Messages.WorldManager_ResetWorldToCenter, network_host, raft.transform.position, shiftCounter + 1), Target.Other, EP2PSend.k_EP2PSendReliable, NetworkChannel.Channel_Game);

		ResetToCenter(raft.transform.position);
	}

	#region Network Functions

	public void RestoreLandmarks(Message_WorldManager_CreateLandmarks msg)
	{
		for (int i = 0; i < msg.rgdLandmarks.Length; i++)
		{
			var rgdLandmark = msg.rgdLandmarks[i];
			// Landmarks are matched by unique index; records with no local match are skipped.
			var landmark = AllLandmarks.Find(l => l.uniqueLandmarkIndex == rgdLandmark.uniqueLandmarkIndex);

			if (landmark != null)
			{
				rgdLandmark.RestoreLandmark(landmark, Dravelin_Network.IsHost);
			}
		}
	}

	void SceneEventInterface.OnSceneEvent(SceneEvent sceneEvent)
	{
		if (sceneEvent == SceneEvent.BackToMenu)
		{
			// Clearing static members so we don't store data in the menu scene
			DayCounter = 0;
			// Dropped only after DayCounter is set to 0 above, so current subscribers still
			// receive the reset to 0.
			DayCounterChange = null;
			OnWorldOriginShiftEvent = null;
			AllLandmarks.Clear();
		}
	}
	#endregion
}
