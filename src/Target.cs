/// <summary>Who an RPC is sent to.</summary>
public enum Target
{
	All,
	Other
}
