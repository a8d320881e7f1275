/// <summary>
/// WAITING is the zero value, so an unmarked message reads as waiting.
/// </summary>
public enum LCFireMsgQueueStatus
{
    WAITING,
    STARTED,
    SUCCESS,
    FAILED
}
