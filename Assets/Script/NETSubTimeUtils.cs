/*
 * Exposes static stopwatch start, record and stop calls whose bodies perform no work.
 */
using System.Diagnostics;

public class NETSubTimeUtils
{
	private static Stopwatch timewatch;
	public static void StopWatchStart()
	{
	}

	public static void StopWatchRecord(string recordStr)
	{
	}
	public static void StopWatchStop()
	{
	}
}
