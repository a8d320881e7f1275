/// <summary>
/// Helpers shared by the Alert* pop-ups.
/// </summary>
public static class LCAlerts
{
	private static int _startCount = 0;

	/// <summary>
	/// The value sent with a pop-up's "Start" event: how many pop-ups have started in this session,
	/// this one included, so the first pop-up sends 1.
	/// </summary>
	public static int startValue()
	{
		_startCount++;
		return _startCount;
	}
}
