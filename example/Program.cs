using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Hosts a single-player game: the network as host creates the local player, a small raft is
/// placed through BlockCreator, then the frame loop runs for N seconds (default 5) at 60 fps.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 5f;
		GameScene scene = GameScene.Build();
		for (int x = -1; x <= 1; x++)
			for (int z = -1; z <= 1; z++)
				scene.PlaceBlock("Block_Foundation", x, z);

		Network_Player player = scene.LocalPlayer;
		player.transform.localPosition = new Vector3(0f, 1f, 0f);
		for (int second = 1; second <= seconds; second++)
		{
			Engine.Run(1f);
			Vector3 raft = scene.raft.transform.position;
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
				"t={0}s raft=({1:F2}, {2:F2}, {3:F2}) speed={4:F2} bounds={5:F1}x{6:F1} player=({7:F2}, {8:F2}, {9:F2}) onRaft={10}",
				second, raft.x, raft.y, raft.z, scene.raft.Velocity.magnitude, scene.bounds.Width, scene.bounds.Length,
				player.transform.position.x, player.transform.position.y, player.transform.position.z, player.Controller.HasRaftAsParent));
		}
	}
}
