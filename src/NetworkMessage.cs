using System;

/// <summary>
/// A record of one message sent to or received from a server, for the listeners that log traffic.
/// </summary>
public class NetworkMessage
{
	public enum NetworkMessageType
	{
		Send,
		Receive,
	}

	public enum NetworkMessageStatus
	{
		Sent,
	}

	public NetworkMessageType MessageType { get; set; }

	public string MessageName { get; set; }

	public string MessageJSON { get; set; }

	/// <summary>
	/// The system that sent the message, e.g. "SweepstakesApi".
	/// </summary>
	public string MessageSource { get; set; }

	public NetworkMessageStatus MessageStatus { get; set; }

	public DateTime Time { get; set; }

	/// <summary>
	/// Milliseconds from the send to the reply.
	/// </summary>
	public double ResponseTime { get; set; }
}
