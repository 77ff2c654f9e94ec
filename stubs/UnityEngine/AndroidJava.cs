// Stand-in for the engine's Android Java bridge (AndroidJavaObject, AndroidJavaClass) for the calls the scripts make: the device id and the local push reminder.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		readonly string className;

		public AndroidJavaObject(string className)
		{
			this.className = className;
		}

		// The push receiver's reminder: startAlarm(title, ticker, message, seconds) schedules it,
		// resetAlarm cancels it.
		public void CallStatic(string methodName, params object[] args)
		{
			if (methodName == "startAlarm" && args.Length >= 4)
			{
				Debug.Log("[Android] reminder scheduled in " + args[3] + " s: " + args[0] + " / " + args[2]);
				return;
			}
			if (methodName == "resetAlarm")
			{
				Debug.Log("[Android] reminder cancelled");
				return;
			}
			Debug.Log("[Android] " + className + "." + methodName + " not rebuilt");
		}

		// Settings.Secure.getString(resolver, "android_id") is the device id.
		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (methodName == "getString" && args.Length == 2 && "android_id".Equals(args[1]) && typeof(T) == typeof(string))
			{
				return (T)(object)SystemInfo.deviceUniqueIdentifier;
			}
			Debug.Log("[Android] " + className + "." + methodName + " not rebuilt");
			return default(T);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			if (methodName == "getContentResolver" && typeof(T) == typeof(AndroidJavaObject))
			{
				return (T)(object)new AndroidJavaObject("android.content.ContentResolver");
			}
			Debug.Log("[Android] " + className + "." + methodName + " not rebuilt");
			return default(T);
		}

		// UnityPlayer.currentActivity is the game's activity.
		public T GetStatic<T>(string fieldName)
		{
			if (fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
			{
				return (T)(object)new AndroidJavaObject("android.app.Activity");
			}
			Debug.Log("[Android] " + className + "." + fieldName + " not rebuilt");
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
