/// <summary>
/// Lists four pub location states; NEW is zero and thus the default.
/// </summary>
public enum BrateDorPubLocation
{
    NEW,
    IN_PROGRESS,
    FULL,
    REQUESTS
}
