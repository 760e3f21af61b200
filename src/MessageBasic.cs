/// <summary>
/// Base of every packet; readers check packetType to know which subclass they are holding before
/// casting.
/// </summary>
[System.Serializable]
public class Packet
{
    /// <summary>Helps you identify which type of Packet you are reading.</summary>
	public PacketType packetType;
}

[System.Serializable]
public class Packet_Single : Packet
{
    public Message message;

    public Steamworks.EP2PSend sendType;

    /// <summary>
    /// Each constructor sets packetType itself, so a packet built through any constructor is tagged
    /// correctly.
    /// </summary>
    public Packet_Single(Steamworks.EP2PSend sendType)
    {
        this.sendType = sendType;
        packetType = PacketType.Single;
    }

    public Packet_Single(Steamworks.EP2PSend sendType, Message message)
    {
        this.sendType = sendType;
        this.message = message;
        packetType = PacketType.Single;
    }
}

[System.Serializable]
public class Packet_Multiple : Packet
{
    public Message[] messages;

    public Steamworks.EP2PSend sendType;

    public Packet_Multiple(Steamworks.EP2PSend sendType)
    {
        this.sendType = sendType;
        packetType = PacketType.Multiple;
    }
}

/// <summary>Base class for all types of messages, message sending/reading/serializing/deserializing is depending on initialization.</summary>
[System.Serializable]
public class Message
{
    /// <summary>Enum for identifying the behaviour of this message.</summary>
	public Messages type;

    public Message()
    {

    }

    public Message(Messages type)
    {
        this.type = type;
    }
}

[System.Serializable]
public class Message_PingPong : Message
{
    public float timeSent;

    /// <summary>
    /// One class serves whichever type is passed in; timeSent is 0 when the caller leaves it out.
    /// </summary>
    public Message_PingPong(Messages type, float timeSent = 0)
    {
        this.type = type;
        this.timeSent = timeSent;
    }
}
