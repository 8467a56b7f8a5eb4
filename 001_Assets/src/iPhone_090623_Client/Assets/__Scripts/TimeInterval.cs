using System.Diagnostics;

// A clock of its own (the machine's, not Unity's Time): DisplayGround compares it with
// Time.realtimeSinceStartup to find a sped-up game, the fly effects pace their frames with it.
public class TimeInterval
{
	Stopwatch mWatch = new Stopwatch();
	long mLast;

	public void StartTime()
	{
		mWatch.Reset();
		mWatch.Start();
		mLast = 0;
	}

	// milliseconds since StartTime
	public int GetTime()
	{
		return (int)mWatch.ElapsedMilliseconds;
	}

	// true once each time at least gap milliseconds have passed since the last true (or the start)
	public bool IsUpdateTime(int gap)
	{
		long now = mWatch.ElapsedMilliseconds;
		if (now - mLast < gap)
			return false;
		mLast = now;
		return true;
	}
}
