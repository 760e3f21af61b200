/// <summary>Steam P2P channel a message is sent on.</summary>
public enum NetworkChannel
{
	Channel_Game = 0
}
