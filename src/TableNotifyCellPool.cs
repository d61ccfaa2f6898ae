/// <summary>
/// Pool holder of the notice list (NotifyScene); the scene lays its cells out itself.
/// </summary>
public class TableNotifyCellPool
{
}
