/// <summary>
/// READY is the zero value, so a new queue or message is ready for the service to send.
/// </summary>
public enum LCFireMsgQueueStatus
{
    READY,
    STARTED,
    SUCCESS,
    FAILED
}
