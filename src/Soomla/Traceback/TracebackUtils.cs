/*
 * Writes tag-prefixed messages to the Unity console. LogDebug writes only in debug builds; it
 * reads Debug.isDebugBuild once and caches the answer, and if that read throws, it logs the
 * exception message and treats the build as debug. Errors and warnings are always written.
 */
using System;
using UnityEngine;

namespace Soomla.Traceback
{
	public static class TracebackUtils
	{
		private static bool isDebugBuildSet;
		private static bool isDebugBuild = false;

		public static void LogDebug(string tag, string message)
		{
			if (!isDebugBuildSet)
			{
				try
				{
					isDebugBuild = Debug.isDebugBuild;
				}
				catch (Exception e)
				{
					isDebugBuild = true;
					Debug.Log(string.Format("{0} {1}", tag, e.Message));
				}
				isDebugBuildSet = true;
			}

			if (isDebugBuild)
			{
				Debug.Log(string.Format("{0} {1}", tag, message));
			}
		}

		public static void LogError(string tag, string message)
		{
			Debug.LogError(string.Format("{0} {1}", tag, message));
		}

		public static void LogWarning(string tag, string message)
		{
			Debug.LogWarning(string.Format("{0} {1}", tag, message));
		}

		public static string GetClassName(object target)
		{
			return target.GetType().Name;
		}
	}
}
