/*
 * Exercises the multiplayer layer end to end. GameScene.Build sets up a host scene, or a client
 * scene when asHost is false. Relay.Deliver feeds a message in as if a peer had sent it, and
 * Engine.Step or Engine.Run advances frames so the receiver handles it. Relay.Sent reads what was
 * sent to a peer. The host tests check what a joining peer receives and how remote players are
 * created, moved and marked dead. The client tests check that water time, the world shift and the
 * raft position follow the host.
 */
using System.Collections.Generic;
using Steamworks;
using UnityEngine;
using Xunit;

public class NetworkTests
{
	/// <summary>
	/// The joining client in every test here. The test about a dead player adds a second peer with
	/// ID 43, so that peer can observe what the host announces.
	/// </summary>
	static readonly CSteamID Peer = new CSteamID(42);

	/// <summary>A remote player created the way a joining client asks the host to.</summary>
	public static Network_Player CreateRemotePlayer(GameScene scene)
	{
		scene.network.OnPeerJoined(Peer);
		Relay.Deliver(Peer, new Message_Player_Create(Messages.CreatePlayer, scene.LocalPlayer, Peer, new RGD_Settings_Character { Name = "Remote" }, false));
		Engine.Step();
		return scene.network.GetPlayerFromID(Peer);
	}

	[Fact]
	public void Host_sends_create_messages_to_a_joining_peer_and_ticks_updates()
	{
		GameScene scene = GameScene.Build();
		scene.network.OnPeerJoined(Peer);
		// What the host sent in reply to the join: a Player_Create for the host's own player,
		// carrying the local ID and object index, plus the landmark creation message.
		List<Message> created = Relay.Sent(Peer);
		Message_Player_Create playerCreate = (Message_Player_Create)created.Find(m => m is Message_Player_Create);
		Assert.Equal(SteamRelay.LocalID, playerCreate.SteamID);
		Assert.Equal(scene.LocalPlayer.ObjectIndex, playerCreate.objectIndex);
		Assert.Contains(created, m => m is Message_WorldManager_CreateLandmarks);

		// Half a second of frames is enough here for the periodic player and raft updates to reach
		// the peer at least once.
		Engine.Run(0.5f);
		List<Message> ticks = Relay.Sent(Peer);
		Assert.Contains(ticks, m => m is Message_Player_Update);
		Assert.Contains(ticks, m => m is Message_Raft);
	}

	[Fact]
	public void Local_player_is_created_through_the_network()
	{
		GameScene scene = GameScene.Build();
		Network_Player player = scene.LocalPlayer;
		Assert.True(player.IsLocalPlayer);
		// The local player must be the registered singleton for both Network_Player and Player,
		// have a camera under its model's cameraHolder, and be findable in NetworkUpdateManager by
		// its nonzero object index.
		Assert.Same(player, ComponentManager<Network_Player>.Value);
		Assert.Same(player.PlayerScript, ComponentManager<Player>.Value);
		Assert.NotNull(player.currentModel);
		Assert.NotNull(player.Camera);
		Assert.Same(player.currentModel.cameraHolder, player.CameraTransform.parent);
		Assert.NotEqual(0u, player.ObjectIndex);
		Assert.Same(player, NetworkUpdateManager.GetBehaviour(player.ObjectIndex, player.BehaviourIndex));
		Assert.Equal(LayerMask.NameToLayer("LocalPlayer"), player.gameObject.layer);
	}

	[Fact]
	public void Remote_player_is_created_from_its_message_and_follows_its_updates()
	{
		GameScene scene = GameScene.Build();
		Network_Player remote = CreateRemotePlayer(scene);
		Assert.NotNull(remote);
		Assert.False(remote.IsLocalPlayer);
		// A remote player gets no camera and no MouseLook, and it must not replace the local
		// player as the registered Network_Player.
		Assert.Null(remote.Camera);
		Assert.Null(remote.GetComponent<MouseLook>());
		Assert.Same(scene.LocalPlayer, ComponentManager<Network_Player>.Value);
		// The host tells every peer, the owner included, about the new player.
		Assert.Contains(Relay.Sent(Peer), m => m is Message_Player_Create create && create.SteamID == Peer);

		// With raftAsParent false, the position is read as a world position. Run(2f) gives the
		// remote time to ease there; precision 1 compares after rounding to one decimal place, and
		// y is not checked.
		Message_Player_Update update = new Message_Player_Update(Messages.Update, remote, remote);
		update.posX = 3f;
		update.posY = 1f;
		update.posZ = -4f;
		update.raftAsParent = false;
		Relay.Deliver(Peer, update);
		Engine.Run(2f);
		Assert.Equal(3f, remote.transform.position.x, 1);
		Assert.Equal(-4f, remote.transform.position.z, 1);
		// The name tag shows the Name from the settings sent in the create message.
		Assert.NotNull(remote.playerNameTextMesh);
		Assert.Equal("Remote", remote.playerNameTextMesh.text);
	}

	[Fact]
	public void Dead_remote_player_is_killed_when_created_and_announced_dead()
	{
		GameScene scene = GameScene.Build();
		CSteamID other = new CSteamID(43);
		// The second peer joins first, so it is already known when the dead player is announced.
		// The messages from its join are read off here and left unused.
		scene.network.OnPeerJoined(other);
		Relay.Sent(other);
		scene.network.OnPeerJoined(Peer);
		// The final argument true marks the player as dead. After one step, the host must have
		// killed the player and passed the dead flag on to the other peer.
		Relay.Deliver(Peer, new Message_Player_Create(Messages.CreatePlayer, scene.LocalPlayer, Peer, new RGD_Settings_Character { Name = "Remote" }, true));
		Engine.Step();
		Assert.True(scene.network.GetPlayerFromID(Peer).PlayerScript.IsDead);
		Assert.Contains(Relay.Sent(other), m => m is Message_Player_Create create && create.SteamID == Peer && create.dead);
	}

	[Fact]
	public void Client_eases_water_time_toward_the_hosts()
	{
		GameScene scene = GameScene.Build(asHost: false);
		scene.water.Time = 0f;
		// The host reports water time 50 while the client is at 0. After one step, the value must
		// lie strictly between the two, which shows easing rather than a jump. After one more
		// second it must round to 50.0.
		Relay.Deliver(scene.network.HostID, new Message_WaterTime(Messages.Water_Time, scene.host, 50f));
		Engine.Step();
		float early = scene.water.Time;
		Engine.Run(1f);
		Assert.True(early > 0f && early < 50f);
		Assert.Equal(50f, scene.water.Time, 1);
	}

	[Fact]
	public void Client_applies_the_hosts_world_shift_and_raft_position()
	{
		GameScene scene = GameScene.Build(asHost: false);
		// Both the raft and its body start at (10, 0, 30), the same offset the shift message
		// carries, so after the shift the raft should sit near the origin.
		scene.raft.transform.position = scene.raftBody.transform.position = new Vector3(10f, 0f, 30f);
		Transform island = WorldManager.AllLandmarks[0].transform;
		Vector3 islandBefore = island.position;
		Relay.Deliver(scene.network.HostID, new Message_WorldManager_Shift(Messages.WorldManager_ResetWorldToCenter, scene.host, new Vector3(10f, 0f, 30f), 3));
		Engine.Step();
		// The shift message carries count 3. The client must adopt that count and clear its own
		// shift counter.
		Assert.Equal(3, scene.world.recievedShiftCount);
		Assert.Equal(0, scene.world.shiftCounter);
		Assert.True(scene.raft.transform.position.z < 1f);
		// Landmarks move by exactly minus the shift. For example, an island at (12, 0, 40) should
		// end up at (2, 0, 10).
		Assert.Equal(islandBefore - new Vector3(10f, 0f, 30f), island.position);

		Message_Raft raftMsg = new Message_Raft(Messages.Raft_Update, scene.host, scene.raft);
		raftMsg.xPos = 0f;
		raftMsg.zPos = 8f;
		Relay.Deliver(scene.network.HostID, raftMsg);
		// After two seconds, the raft must have eased to the host's z of 8, to one decimal place.
		Engine.Run(2f);
		Assert.Equal(8f, scene.raft.transform.position.z, 1);

		// Moving the target from (0, 8) to (5, 8) in x and z gives a move along +x only. After 0.1
		// s, Raft.direction must point almost entirely that way.
		raftMsg.xPos = 5f;
		Relay.Deliver(scene.network.HostID, raftMsg);
		Engine.Run(0.1f);
		Assert.True(Raft.direction.x > 0.9f);
	}
}
