/// <summary>
/// The receiver that BemContext.ProcessKEvent hands every network event to.
/// </summary>
public interface NetEventCallback
{
    void netEventCallback(KEvent kEvent);
}
