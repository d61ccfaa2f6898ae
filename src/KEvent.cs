/// <summary>
/// A network event: the event id that InputHandler maps a reply's service id to, and the decoded
/// message (null when the service has no body type).
/// </summary>
public class KEvent
{
    public int eventId;
    public object dataObject;

    public KEvent(int eventId, int serviceId)
    {
        this.eventId = eventId;
    }

    public KEvent(int eventId, object data, int serviceId)
    {
        this.eventId = eventId;
        this.dataObject = data;
    }

    public KEvent(int eventId, object data)
    {
        this.eventId = eventId;
        this.dataObject = data;
    }
}
