/*
 * Writes a message to Unity's log, prefixed with its logging level and id.
 */
using UnityEngine;

namespace Assets.Scripts.Core
{
	public enum DebugLoggingLevel
	{
		Low,
		Medium,
		High,
	}

	public static class DebugHelper
	{
		public static void Dump(string message, int id, DebugLoggingLevel level)
		{
			Debug.LogFormat("[{0} {1}] {2}", level, id, message);
		}
	}
}
