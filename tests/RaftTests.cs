/*
 * Checks the raft simulation: drift and anchors, sail steering, forces, and how placing and
 * removing foundations reshapes bounds, buoyancy points, merged colliders and trails. It also
 * covers buoyancy tilt, the world origin shift and the day counter. BuildWithRaft lays a size ×
 * size grid of foundations from grid (0, 0). Each test runs the engine for a stretch of seconds
 * and asserts on velocity, moveDirection and transforms. Colliders gathers the active children of
 * the collision manager, which the build test counts after each change.
 */
using System.Collections.Generic;
using Steamworks;
using UnityEngine;
using Xunit;

public class RaftTests
{
	static GameScene BuildWithRaft(int size = 3)
	{
		GameScene scene = GameScene.Build();
		for (int x = 0; x < size; x++)
			for (int z = 0; z < size; z++)
				scene.PlaceBlock("Block_Foundation", x, z);
		return scene;
	}

	[Fact]
	public void Raft_drifts_forward_and_an_anchor_stops_it()
	{
		GameScene scene = BuildWithRaft();
		Engine.Run(3f);
		Assert.True(scene.raft.Velocity.z > 0.5f);
		Assert.True(scene.raft.transform.position.z > 1f);
		Assert.True(scene.raft.Moving);

		GameObject anchor = new GameObject("Anchor");
		anchor.transform.position = scene.raft.transform.position;
		// The anchor sits where the raft already is, so eight seconds of anchoring must bring the
		// speed under 0.3 and clear Moving.
		scene.raft.AddAnchor(anchor.transform, true);
		Assert.True(scene.raft.IsAnchored);
		Engine.Run(8f);
		Assert.True(scene.raft.Velocity.magnitude < 0.3f);
		Assert.False(scene.raft.Moving);
	}

	[Fact]
	public void Anchored_raft_beyond_the_anchor_distance_is_pulled_back()
	{
		GameScene scene = BuildWithRaft();
		GameObject anchor = new GameObject("Anchor");
		// An anchor 20 units behind the raft lies past the anchor distance, so within two seconds
		// the raft's z velocity turns backward.
		anchor.transform.position = new Vector3(0f, 0f, -20f);
		scene.raft.AddAnchor(anchor.transform, false);
		Engine.Run(2f);
		Assert.True(scene.raft.Velocity.z < 0f);
	}

	[Fact]
	public void Open_sail_steers_the_drift_and_backward_pull_is_limited()
	{
		GameScene scene = BuildWithRaft();
		Block sailBlock = scene.PlaceBlock("Block_Sail", 1, 1, 1);
		Sail sail = sailBlock.GetComponent<Sail>();
		sail.SetRotation(45f);
		sail.Open();
		Engine.Run(3f);
		// With the sail turned 45 degrees, the drift direction gains an x part of 0.707, and the
		// raft moves sideways as well as forward.
		Assert.Equal(0.707f, scene.raft.moveDirection.x, 2);
		Assert.Equal(1.5f, scene.raft.moveDirection.z, 2);
		Assert.True(scene.raft.Velocity.x > 0.3f);

		sail.SetRotation(180f);
		Engine.Run(0.1f);
		// Facing the sail backward does not reverse the drift. The z part drops to 0.2 at 180
		// degrees and to 0 at 100, and neither goes below zero.
		Assert.Equal(0.2f, scene.raft.moveDirection.z, 2);
		sail.SetRotation(100f);
		Engine.Run(0.1f);
		Assert.Equal(0f, scene.raft.moveDirection.z, 2);
	}

	[Fact]
	public void Paddle_force_moves_the_raft_on_the_host_only()
	{
		GameScene scene = BuildWithRaft();
		// An impulse along (1, 5, 0) scaled by 3 lifts the x velocity above 2.5 but leaves y at 0,
		// so only the horizontal part moves the raft.
		scene.raft.AddForce(new Vector3(1f, 5f, 0f), 3f, ForceMode.Impulse);
		Engine.Step();
		Assert.True(scene.raftBody.velocity.x > 2.5f);
		Assert.Equal(0f, scene.raftBody.velocity.y, 3);

		Dravelin_Network.IsHost = false;
		float before = scene.raftBody.velocity.x;
		scene.raft.AddForce(Vector3.right, 3f, ForceMode.Impulse);
		Engine.Step();
		Assert.True(scene.raftBody.velocity.x <= before);
	}

	[Fact]
	public void Building_updates_bounds_buoyancy_points_colliders_and_trails()
	{
		GameScene scene = GameScene.Build();
		for (int z = 0; z < 3; z++)
			scene.PlaceBlock("Block_Foundation", 0, z);
		Block corner = scene.PlaceBlock("Block_Foundation", 1, 0);

		// Foundations measure 1.5 units, since two columns give a width of 3 and three rows a
		// length of 4.5. Column centres at x 0 and 1.5 average to 0.75, and rows at z 0, 1.5 and 3
		// give 1.5.
		Assert.Equal(3f, scene.bounds.Width, 3);
		Assert.Equal(4.5f, scene.bounds.Length, 3);
		Assert.Equal(0.75f, scene.bounds.Center.x, 3);
		Assert.Equal(1.5f, scene.bounds.Center.z, 3);
		Transform pointL = GameScene.Get<Transform>(scene.buoyancy, "pointL");
		Transform pointT = GameScene.Get<Transform>(scene.buoyancy, "pointT");
		Assert.Equal(scene.bounds.Left.x, pointL.position.x, 3);
		Assert.Equal(scene.bounds.Top.z, pointT.position.z, 3);
		Assert.Equal(scene.bounds.Center.x, GameScene.Get<Transform>(scene.buoyancy, "rotatePivot").position.x, 3);

		// One collider per run of blocks along z: a run of three in column 0, one in column 1.
		List<BoxCollider> colliders = Colliders(scene);
		Assert.Equal(2, colliders.Count);
		colliders.Sort((a, b) => b.size.z.CompareTo(a.size.z));
		Assert.Equal(4.5f, colliders[0].size.z, 3);
		Assert.Equal(1.5f, colliders[1].size.z, 3);

		// Removing the corner leaves one column, so one step later there is one collider and the
		// width is 1.5.
		BlockCreator.RemoveBlock(corner);
		Engine.Step();
		Assert.Single(Colliders(scene));
		Assert.Equal(1.5f, scene.bounds.Width, 3);

		ParticleSystem trailL = GameScene.Get<ParticleSystem>(scene.trail, "trailL");
		ParticleSystem trailR = GameScene.Get<ParticleSystem>(scene.trail, "trailR");
		Engine.Run(0.1f);
		Assert.Equal(0f, trailL.transform.position.x, 3);
		Assert.Equal(0f, trailL.transform.position.z, 3);
		Assert.Equal(0f, trailR.transform.position.x, 3);
	}

	static List<BoxCollider> Colliders(GameScene scene)
	{
		List<BoxCollider> colliders = new List<BoxCollider>();
		foreach (Transform child in scene.collisionManager.transform)
			if (child.gameObject.activeSelf)
				colliders.Add(child.GetComponent<BoxCollider>());
		return colliders;
	}

	[Fact]
	public void Buoyancy_tilts_toward_a_raised_point_and_holds_the_body_at_the_centre()
	{
		GameScene scene = BuildWithRaft();
		Transform pointT = GameScene.Get<Transform>(scene.buoyancy, "pointT");
		Transform pointC = GameScene.Get<Transform>(scene.buoyancy, "pointC");
		Transform rotatePivot = GameScene.Get<Transform>(scene.buoyancy, "rotatePivot");
		pointT.position += Vector3.up;
		Engine.Run(0.1f);
		float early = Mathf.DeltaAngle(0f, rotatePivot.eulerAngles.x);
		Engine.Run(2f);
		float late = Mathf.DeltaAngle(0f, rotatePivot.eulerAngles.x);
		// Raising the front point pitches the nose up (negative x in a left-handed frame), easing in.
		Assert.True(early < 0f && late < early);

		pointC.position = new Vector3(pointC.position.x, 0.4f, pointC.position.z);
		Engine.Run(0.2f);
		Assert.Equal(scene.buoyancy.CenterPointY, scene.raftBody.position.y, 2);
	}

	[Fact]
	public void World_origin_shift_moves_the_raft_world_back_and_is_sent_to_peers()
	{
		GameScene scene = BuildWithRaft();
		CSteamID peer = new CSteamID(42);
		scene.network.OnPeerJoined(peer);
		SteamRelay.TakeSent(peer);
		Network_Player player = scene.LocalPlayer;
		Vector3 waterBefore = scene.water.transform.position;
		Landmark island = WorldManager.AllLandmarks[0];
		Vector3 islandBefore = island.transform.position, pickupBefore = island.items[0].transform.position;
		PickupItem_Networked barrel = scene.pools.GetObject("Barrel").GetComponent<PickupItem_Networked>();
		barrel.spawner = UnityEngine.Object.FindObjectOfType<ObjectSpawner>();
		barrel.transform.position = new Vector3(5f, 0f, 9f);
		Engine.Step();
		// The body, its transform and the raft transform are all set so physics and transform
		// agree at z 2012, which the next step treats as far enough out to shift the origin.
		scene.raftBody.position = scene.raftBody.transform.position = scene.raft.transform.position = new Vector3(4f, 0f, 2012f);
		Engine.Step();

		Assert.Equal(1, scene.world.shiftCounter);
		Assert.True(scene.raft.transform.position.z < 1f);
		Assert.Equal(waterBefore.z - 2012f, scene.water.transform.position.z, 1);
		Assert.True(player.transform.position.z < 2f);
		Assert.Equal(islandBefore - new Vector3(4f, 0f, 2012f), island.transform.position);
		Assert.Equal(pickupBefore - new Vector3(4f, 0f, 2012f), island.items[0].transform.position);
		// Shifted objects move by -(4, 0, 2012), so the barrel at (5, 0, 9) ends at (1, 0, -2003).
		Assert.Equal(new Vector3(1f, 0f, -2003f), barrel.transform.position);
		Message_WorldManager_Shift shift = Relay.Find<Message_WorldManager_Shift>(peer);
		Assert.Equal(2012f, shift.offsetZ, 1);
		Assert.Equal(1, shift.newShiftCount);
	}

	[Fact]
	public void Day_counter_rises_when_the_sky_timeline_wraps()
	{
		GameScene scene = GameScene.Build();
		int days = WorldManager.DayCounter;
		// With a 24-unit day starting at 23.9, half a second wraps the timeline. The day counter
		// is static, so only its rise is checked.
		scene.sky.dayLength = 24f;
		scene.sky.Azure_Timeline = 23.9f;
		Engine.Run(0.5f);
		Assert.True(scene.sky.Azure_Timeline < 1f);
		Assert.Equal(days + 1, WorldManager.DayCounter);
	}
}
