/*
 * Bridges Unity calls to a native Android Java class through JNI. Initialize first obtains the
 * singleton instance, then copies the DEBUG flag into the native LogUtils, then calls the native
 * initialize with the current Unity activity, the app key, the user id and the test flag. Tag
 * lists are turned into a JSON string before crossing to Java. Every native call is wrapped in its
 * own PushLocalFrame and PopLocalFrame pair, so local references made inside it are released when
 * it returns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Soomla.Traceback.Singletons;

namespace Soomla.Traceback
{
	public class SoomlaTraceback : CodeGeneratedSingleton
	{
		private const string TAG = "SOOMLA Traceback";
		/// <summary>
		/// Written into the native LogUtils.logDebug static during Initialize; false keeps native
		/// debug logging off.
		/// </summary>
		private const bool DEBUG = false;
		private const string NATIVE_CLASS = "com.soomla.traceback.unity.SoomlaTraceback";

		protected override bool DontDestroySingleton
		{
			get { return true; }
		}

		protected override void InitAfterRegisteringAsSingleInstance()
		{
			base.InitAfterRegisteringAsSingleInstance();
		}

		/// <summary>
		/// Shorthand for the three-argument overload with test mode off.
		/// </summary>
		public static void Initialize(string appKey, string userId)
		{
			Initialize(appKey, userId, false);
		}

		public static void Initialize(string appKey, string userId, bool testMode)
		{
			// Requests the code-generated singleton instance before any native call; the returned
			// value is not kept.
			UnitySingleton.GetSynchronousCodeGeneratedInstance<SoomlaTraceback>();

			// Reserves room for up to 100 local JNI references; the PopLocalFrame with IntPtr.Zero
			// below frees every local reference created since and returns none.
			AndroidJNI.PushLocalFrame(100);
			using (AndroidJavaClass logUtils = new AndroidJavaClass("com.soomla.traceback.LogUtils"))
			{
				logUtils.SetStatic<bool>("logDebug", DEBUG);
			}
			AndroidJNI.PopLocalFrame(IntPtr.Zero);

			TracebackUtils.LogDebug(TAG, "SOOMLA/UNITY Initializing Traceback");

			AndroidJNI.PushLocalFrame(100);
			using (AndroidJavaClass traceback = new AndroidJavaClass(NATIVE_CLASS))
			{
				// The current activity is read from UnityPlayer and passed as the first argument
				// of the native initialize.
				AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				traceback.CallStatic("initialize", activity, appKey, userId, testMode);
			}
			AndroidJNI.PopLocalFrame(IntPtr.Zero);
		}

		public static void AddTags(List<string> tags)
		{
			AndroidJNI.PushLocalFrame(100);
			using (AndroidJavaClass traceback = new AndroidJavaClass(NATIVE_CLASS))
			{
				traceback.CallStatic("addTags", jsonStringFromList(tags));
			}
			AndroidJNI.PopLocalFrame(IntPtr.Zero);
		}

		public static void RemoveTags(List<string> tags)
		{
			AndroidJNI.PushLocalFrame(100);
			using (AndroidJavaClass traceback = new AndroidJavaClass(NATIVE_CLASS))
			{
				traceback.CallStatic("removeTags", jsonStringFromList(tags));
			}
			AndroidJNI.PopLocalFrame(IntPtr.Zero);
		}

		public static void OnInAppPurchaseCompleted(string itemId, double amount, string currency)
		{
			AndroidJNI.PushLocalFrame(100);
			using (AndroidJavaClass traceback = new AndroidJavaClass(NATIVE_CLASS))
			{
				traceback.CallStatic("onInAppPurchaseCompleted", itemId, amount, currency);
			}
			AndroidJNI.PopLocalFrame(IntPtr.Zero);
		}

		/// <summary>
		/// A null or empty list yields an empty string rather than a serialized JSONObject;
		/// otherwise each tag is added in order and the object is serialized.
		/// </summary>
		private static string jsonStringFromList(List<string> list)
		{
			if (list == null || list.Count == 0)
			{
				return string.Empty;
			}
			JSONObject json = new JSONObject();
			foreach (string item in list)
			{
				json.Add(item);
			}
			return json.ToString();
		}

		private static void SendEventToHw(string eventJson)
		{
			AndroidJNI.PushLocalFrame(100);
			using (AndroidJavaClass traceback = new AndroidJavaClass(NATIVE_CLASS))
			{
				traceback.CallStatic("sendEvent", eventJson);
			}
			AndroidJNI.PopLocalFrame(IntPtr.Zero);
		}

		private static void InitNativeLibs(string initJson)
		{
			AndroidJNI.PushLocalFrame(100);
			using (AndroidJavaClass traceback = new AndroidJavaClass(NATIVE_CLASS))
			{
				traceback.CallStatic("initNative", initJson);
			}
			AndroidJNI.PopLocalFrame(IntPtr.Zero);
		}

		private static string RunNative(string runJson)
		{
			return RunNativeWithObject(runJson, null);
		}

		/// <summary>
		/// A null param selects the one-argument native runNative call; otherwise both are passed.
		/// The result is already a managed string, so it stays usable after the frame is popped.
		/// </summary>
		private static string RunNativeWithObject(string runJson, object param)
		{
			AndroidJNI.PushLocalFrame(100);
			string result;
			using (AndroidJavaClass traceback = new AndroidJavaClass(NATIVE_CLASS))
			{
				if (param != null)
				{
					result = traceback.CallStatic<string>("runNative", runJson, param);
				}
				else
				{
					result = traceback.CallStatic<string>("runNative", runJson);
				}
			}
			AndroidJNI.PopLocalFrame(IntPtr.Zero);
			return result;
		}
	}
}
