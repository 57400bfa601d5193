using System;

public class Utility {
	/// <summary>
	/// The wall clock in milliseconds, for measuring durations.
	/// </summary>
	public static long NowMilliseconds {
		get {
			return DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
		}
	}
}
