/*
 * Log accepts any message and does nothing with it; its body is empty.
 */
using UnityEngine;

public class UniRateDebug
{
	public static void Log(object message)
	{
	}
}
