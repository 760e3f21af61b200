/*
 * Exercises small game services in a built scene. These are the object pools and the particle
 * systems drawn from them, random item drops, the two rope kinds, object replacement and the debug
 * index labels. The file also covers layer masks, a 2D raycast filter, the block collision mask
 * and analytics events. The pool test shows the cycle the particle test relies on: GetObject takes
 * an object out, ReturnObject deactivates it and parks it under PoolManager.Transform, and the
 * next request reuses it. Several tests set private fields through GameScene.Set and then step the
 * engine so the components' callbacks run.
 */
using System.Collections.Generic;
using Obi;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

public class ToolsAndPoolsTests
{
	[Fact]
	public void Pools_hand_out_and_take_back_objects_by_name_and_duplicate_index()
	{
		GameScene scene = GameScene.Build();
		GameObject prefab = scene.pools.objectPools[0].prefab;
		// A second pool under the same name, told apart by duplicate index 1.
		scene.pools.objectPools.Add(new ObjectPool { name = "RaftCollider", poolDuplicateIndex = 1, prefab = prefab, startAmount = 0 });
		Assert.Equal(2, scene.pools.GetPoolsByName("RaftCollider").Count);
		// Unknown names give null rather than an empty list.
		Assert.Null(scene.pools.GetPoolsByName("Nothing"));
		Assert.Null(scene.pools.GetObject("Nothing"));

		GameObject first = scene.pools.GetObject("RaftCollider", true, 1);
		Assert.True(first.activeSelf);
		// The first object is still out, so a second request must hand out a different one.
		Assert.NotSame(first, scene.pools.GetObject("RaftCollider", true, 1));
		GameObject inactive = scene.pools.GetObject("RaftCollider", false);
		Assert.False(inactive.activeSelf);

		first.transform.SetParent(scene.raft.transform);
		PoolManager.ReturnObject(first);
		Assert.False(first.activeSelf);
		Assert.Same(PoolManager.Transform, first.transform.parent);
		// The returned object is the one handed out by the next request to that pool.
		Assert.Same(first, scene.pools.GetObject("RaftCollider", true, 1));
	}

	[Fact]
	public void Particles_play_from_the_pool_and_hide_after_their_lifetime()
	{
		GameScene scene = GameScene.Build();
		GameObject splash = ParticleManager.PlaySystem("WaterSplash_Player", new Vector3(1f, 0f, 2f));
		Assert.True(splash.activeSelf);
		Assert.Equal(new Vector3(1f, 0f, 2f), splash.transform.position);

		GameObject turned = ParticleManager.PlaySystem("WaterSplash_Player", Vector3.zero, Quaternion.Euler(0f, 90f, 0f));
		Assert.Equal(90f, turned.transform.eulerAngles.y, 2);
		// With the last argument false, the system is placed under the raft but left inactive.
		GameObject parented = ParticleManager.PlaySystem("WaterSplash_Paddle", Vector3.zero, scene.raft.transform, false);
		Assert.False(parented.activeSelf);
		Assert.Same(scene.raft.transform, parented.transform.parent);

		// The splash lives 1.1 x its start lifetime (1 s), then goes back to the pool.
		Engine.Run(1f);
		Assert.True(splash.activeSelf);
		Engine.Run(0.2f);
		Assert.False(splash.activeSelf);
	}

	[Fact]
	public void Random_dropper_gives_between_min_and_max_items_of_its_asset()
	{
		GameScene.Build();
		RandomDropperAsset asset = ScriptableObject.CreateInstance<RandomDropperAsset>();
		Item_Base plank = ItemManager.GetItemByName("Plank");
		GameScene.Set(asset, "items", new[] { plank });
		RandomDropper dropper = new GameObject("Barrel").AddComponent<RandomDropper>();
		// An invalid range with max below min; OnValidate is expected to raise both to 1. The
		// dropper holds this same object, so the later change to maxValue reaches it.
		Interval_Int amount = new Interval_Int { minValue = 0, maxValue = -3 };
		GameScene.Set(dropper, "randomDropperAsset", asset);
		GameScene.Set(dropper, "amountOfItems", amount);
		dropper.gameObject.SendMessage("OnValidate");
		Assert.Equal(1, amount.minValue);
		Assert.Equal(1, amount.maxValue);

		amount.maxValue = 3;
		HashSet<int> counts = new HashSet<int>();
		// 200 draws make it very likely that every count from 1 to 3 shows up, and the set check
		// also shows no count outside that range, so the maximum is inclusive.
		for (int i = 0; i < 200; i++)
		{
			Item_Base[] items = dropper.GetRandomItems();
			Assert.All(items, item => Assert.Same(plank, item));
			counts.Add(items.Length);
		}
		Assert.Equal(new HashSet<int> { 1, 2, 3 }, counts);
		Assert.Same(plank, dropper.GetRandomItem());
	}

	[Fact]
	public void Rope_follows_its_ends_and_tiles_its_texture_by_length()
	{
		GameScene scene = GameScene.Build();
		Rope rope = ((Anchor_Stationary)scene.PlaceBlock("Block_Anchor", 0, 0)).Rope;
		GameObject ropeObject = rope.gameObject;
		Transform[] parts = GameScene.Get<Transform[]>(rope, "ropeParts");
		Transform start = parts[0], end = parts[1];
		Renderer renderer = GameScene.Get<Renderer>(rope, "ropeMaterial");
		Engine.Step();
		// Until both ends have positions, the rope object stays inactive.
		Assert.False(ropeObject.activeSelf);

		rope.SetPosition(0, Vector3.zero);
		rope.SetPosition(1, new Vector3(0f, 0f, 3f));
		Assert.True(ropeObject.activeSelf);
		// Ends 3 apart give a vertical texture scale of 6, two tiles per unit of length; the start
		// faces +z, so its yaw is 0.
		Assert.Equal(6f, renderer.material.GetTextureScale("_MainTex").y, 3);
		Assert.Equal(0f, start.eulerAngles.y, 3);

		Transform anchor = new GameObject("Anchor").transform;
		anchor.position = new Vector3(4f, 0f, 0f);
		// Attaching the end to a transform reparents the end part under it; with the anchor at +x,
		// the start turns to yaw 90. ResetParent then moves the end back under the rope object.
		rope.SetPosition(1, anchor);
		Assert.Same(anchor, end.parent);
		Assert.Equal(90f, start.eulerAngles.y, 2);
		rope.ResetParent();
		Assert.Same(ropeObject.transform, end.parent);
	}

	[Fact]
	public void Rope2_length_and_uv_follow_its_handles()
	{
		GameScene.Build();
		GameObject ropeObject = new GameObject("Rope2");
		ObiRope obiRope = ropeObject.AddComponent<ObiRope>();
		obiRope.UsedParticles = 10;
		Rope2 rope = ropeObject.AddComponent<Rope2>();
		Transform start = new GameObject("Start").transform, end = new GameObject("End").transform;
		GameScene.Set(rope, "rope", obiRope);
		GameScene.Set(rope, "cursor", ropeObject.AddComponent<ObiRopeCursor>());
		GameScene.Set(rope, "startHandle", start);
		GameScene.Set(rope, "endHandle", end);
		GameScene.Set(rope, "particlesPerMeter", 2f);
		rope.SetStartPosition(Vector3.zero);
		// Ends 5 apart with 2 particles per metre; after a step, the rest length is expected to be
		// 10 and the uv scale 5.
		rope.SetEndPosition(new Vector3(0f, -5f, 0f));
		Engine.Step();
		Assert.Equal(10f, obiRope.RestLength, 3);
		Assert.Equal(5f, obiRope.uvScale.y, 3);

		Transform hand = new GameObject("Hand").transform;
		hand.position = new Vector3(0f, 3f, 0f);
		// Parents end handle 1 to the hand and moves it to the hand's position.
		rope.SetParentAndPos(1, hand);
		Assert.Equal(hand.position, end.position);
		rope.Hide();
		Assert.False(rope.Visible);
	}

	[Fact]
	public void Object_switcher_replaces_named_children_keeping_their_placement()
	{
		GameScene.Build();
		GameObject root = new GameObject("Island");
		Transform group = new GameObject("Rocks").transform;
		group.SetParent(root.transform);
		Transform rock = new GameObject("Rock_old (1)").transform;
		rock.SetParent(group);
		rock.position = new Vector3(1f, 2f, 3f);
		rock.rotation = Quaternion.Euler(0f, 30f, 0f);
		rock.localScale = new Vector3(2f, 2f, 2f);
		new GameObject("Tree").transform.SetParent(group);
		GameObject prefab = new GameObject("RockNew");
		ObjectSwitcher switcher = root.AddComponent<ObjectSwitcher>();
		// The lower-case name rock_old is expected to match the child Rock_old (1) under the group
		// named Rocks.
		switcher.objectsToSwitch.Add(new ObjectSwitcherConnection { nameOfOriginal = "rock_old", parentName = "Rocks", newPrefab = prefab.transform });
		switcher.Replace();

		Assert.Null(group.Find("Rock_old (1)"));
		// Instantiate adds the (Clone) suffix; the copy keeps the old child's position, rotation
		// and scale, and children that don't match, such as Tree, stay in place.
		Transform replaced = group.Find("RockNew(Clone)");
		Assert.Equal(new Vector3(1f, 2f, 3f), replaced.position);
		Assert.Equal(30f, replaced.eulerAngles.y, 2);
		Assert.Equal(new Vector3(2f, 2f, 2f), replaced.localScale);
		Assert.NotNull(group.Find("Tree"));
	}

	[Fact]
	public void Object_index_viewer_shows_the_index_with_cheats_and_hides_it()
	{
		GameScene scene = GameScene.Build();
		Block block = scene.PlaceBlock("Block_Foundation", 0, 0);
		ObjectIndexViewer viewer = block.gameObject.AddComponent<ObjectIndexViewer>();
		viewer.target = block;
		viewer.textPrefab = new GameObject("Text").AddComponent<TextMesh>();
		Network_Player player = scene.LocalPlayer;
		ObjectIndexViewer networkViewer = player.gameObject.AddComponent<ObjectIndexViewer>();
		networkViewer.targetNetwork = player;
		networkViewer.textPrefab = viewer.textPrefab;
		// Steps once so the viewers finish setting up before keys are read.
		Engine.Step();
		Input.SetKey(KeyCode.F5, true);
		Engine.Step();
		Assert.Null(block.GetComponentInChildren<TextMesh>());

		// Without cheats, F5 made no label; with cheats on, F5 is released and pressed again so
		// that a fresh press is seen.
		GameManager.UseCheats = true;
		Input.SetKey(KeyCode.F5, false);
		Engine.Step();
		Input.SetKey(KeyCode.F5, true);
		Engine.Step();
		TextMesh text = block.GetComponentInChildren<TextMesh>();
		Assert.Equal(block.ObjectIndex.ToString(), text.text);
		// The player's label shows both its object index and its behaviour index.
		Assert.Equal(player.ObjectIndex + ", B=" + player.BehaviourIndex, player.transform.Find("Text(Clone)").GetComponent<TextMesh>().text);

		Input.SetKey(KeyCode.F5, false);
		// F5 pressed while Control is held hides the label again.
		Input.SetKey(KeyCode.LeftControl, true);
		Engine.Step();
		Input.SetKey(KeyCode.F5, true);
		Engine.Step();
		Assert.False(text.gameObject.activeSelf);
		GameManager.UseCheats = false;

		ObjectIndexViewer empty = new GameObject("Empty").AddComponent<ObjectIndexViewer>();
		Engine.Step();
		// A viewer with neither target removes itself after a step.
		Assert.True(empty == null);
	}

	[Fact]
	public void Layer_masks_canvas_filter_block_mask_and_analytics()
	{
		GameScene scene = GameScene.Build();
		Assert.Equal(1 << LayerMask.NameToLayer("Block"), LayerMasks.MASK_Block.value);
		// Unity's built-in Water layer is layer 4, so its mask is the single bit 1 << 4.
		Assert.Equal(1 << 4, LayerMasks.MASK_Water.value);
		Assert.Equal(scene.root.GetComponentInChildren<LayerMasks>().groundMask.value, LayerMasks.MASK_GroundMask.value);

		GameObject button = new GameObject("ColorButton");
		button.AddComponent<RectTransform>();
		BoxCollider2D box = button.AddComponent<BoxCollider2D>();
		box.size = new Vector2(10f, 10f);
		Collider2DRaycastFilter filter = button.AddComponent<Collider2DRaycastFilter>();
		// The 10 by 10 box accepts a point at (2, 3) and rejects one at (20, 3).
		Assert.True(filter.IsRaycastLocationValid(new Vector2(2f, 3f), null));
		Assert.False(filter.IsRaycastLocationValid(new Vector2(20f, 3f), null));

		BlockCollisionMask mask = ScriptableObject.CreateInstance<BlockCollisionMask>();
		GameScene.Set(mask, "blockTypesToIgnore", new List<Item_Base> { ItemManager.GetItemByName("Block_Floor") });
		Assert.True(mask.IgnoresBlock(ItemManager.GetItemByName("Block_Floor")));
		Assert.False(mask.IgnoresBlock(ItemManager.GetItemByName("Block_Foundation")));
		// ignoreAll overrides the list, so a block not in the list is ignored too.
		mask.ignoreAll = true;
		Assert.True(mask.IgnoresBlock(ItemManager.GetItemByName("Block_Foundation")));

		AnalyticsHelper.CustomEvent((AnalyticsEvent)0);
		// The event is recorded with the enum's numeric value as its key.
		Assert.Equal("0", Analytics.Events[Analytics.Events.Count - 1].Key);
	}
}
