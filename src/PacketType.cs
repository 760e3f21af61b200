/// <summary>
/// Two packet kinds, Single and Multiple, with the values 0 and 1.
/// </summary>
public enum PacketType
{
	Single,
	Multiple
}
