/// <summary>
/// Holds a service id and raw body bytes; body stays null without payload.
/// </summary>
public class K2Packet
{
	public int serviceId;

	public byte[] body;

	public K2Packet(int serviceId)
	{
		this.serviceId = serviceId;
		this.body = null;
	}

	public K2Packet(int serviceId, byte[] body)
	{
		this.serviceId = serviceId;
		this.body = body;
	}
}
