using System.Collections.Generic;

/// <summary>English terms shown by the game, read through Helper.GetTerm.</summary>
public static class Terms
{
	public static readonly Dictionary<string, string> English = new Dictionary<string, string>
	{
		{ "Game/ColorMenu", "Color menu" },
	};
}
