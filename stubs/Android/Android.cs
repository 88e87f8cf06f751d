// Stand-in for Unity's Android bridge (UnityEngine.AndroidJavaObject / AndroidJavaClass) and the Java side
// it reaches: the SDK plugin "com.alvara.helper.U3dPlugin" answers on the next frame through
// UnitySendMessage to the "UnityHelper" object, as the device would (Android_ExitApp answers "1": show the
// game's own exit page); "com.unity3d.player.UnityPlayer" gives a currentActivity that answers
// moveTaskToBack; every other call is logged.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public string className { get; }

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			if (!(this is AndroidJavaClass)) AndroidPluginStandIn.Log("new " + className, args);
		}

		public void Call(string methodName, params object[] args) { AndroidPluginStandIn.Call(this, methodName, args, typeof(void)); }
		public T Call<T>(string methodName, params object[] args) { return (T)(AndroidPluginStandIn.Call(this, methodName, args, typeof(T)) ?? default(T)); }
		public void CallStatic(string methodName, params object[] args) { AndroidPluginStandIn.Call(this, methodName, args, typeof(void)); }
		public T GetStatic<T>(string fieldName) { return (T)(AndroidPluginStandIn.Field(this, fieldName, typeof(T)) ?? default(T)); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

// The Java side. Test hooks: SetBillingPaidForTest (only a test's own call makes billing answer paid),
// movedToBack (moveTaskToBack was called), calls (every method name called, in order).
public static class AndroidPluginStandIn
{
	public const string PluginClass = "com.alvara.helper.U3dPlugin";
	public const string PlayerClass = "com.unity3d.player.UnityPlayer";
	const string ActivityClass = "android.app.Activity";

	public static bool movedToBack;
	public static readonly List<string> calls = new List<string>();
	static bool billingPaid;

	public static void SetBillingPaidForTest(bool paid) { billingPaid = paid; }

	internal static void Log(string what, object[] args)
	{
		Debug.Log("Android: " + what + "(" + string.Join(", ", args ?? new object[0]) + ")");
	}

	internal static object Field(AndroidJavaObject obj, string field, Type type)
	{
		if (field == "currentActivity" && (obj.className == PlayerClass || obj.className == PluginClass) && type == typeof(AndroidJavaObject))
			return new AndroidJavaObject(ActivityClass);
		Log(obj.className + "." + field, null);
		return null;
	}

	internal static object Call(AndroidJavaObject obj, string method, object[] args, Type returnType)
	{
		calls.Add(method);
		if (obj.className == ActivityClass && method == "moveTaskToBack")
		{
			movedToBack = true;
			return returnType == typeof(bool) ? (object)true : null;
		}
		// The plugin's methods are reached as statics of its class, or on the activity it extends.
		if (obj.className == PluginClass || obj.className == ActivityClass)
			Plugin(method, args ?? new object[0]);
		else
			Log(obj.className + "." + method, args);
		return null;
	}

	static void Plugin(string method, object[] args)
	{
		string arg = args.Length > 0 ? Convert.ToString(args[0]) : "";
		switch (method)
		{
			case "Android_GetVideoAD": UnitySendMessage("UnityHelper", "Unity_GetVideoADCallBack", "2"); break;
			case "Android_PlayVideoAD": UnitySendMessage("UnityHelper", "Unity_PlayVideoADEndCallBack", "2|" + arg); break;
			case "Android_PopAD": UnitySendMessage("UnityHelper", "Unity_PopADCallBack", "2"); break;
			case "Android_Billing": UnitySendMessage("UnityHelper", "Unity_BillingCallBack", (billingPaid ? "2|" : "1|") + arg); break;
			case "Android_Restore": UnitySendMessage("UnityHelper", "Unity_RestoreCallBack", "1,"); break;
			case "Android_ExitApp": UnitySendMessage("UnityHelper", "Unity_ExitAppCallBack", "1"); break;
			default: Log(PluginClass + "." + method, args); break;
		}
	}

	struct Message { public int frame; public string objectName, method, arg; }
	static readonly Queue<Message> queue = new Queue<Message>();
	static AndroidMessageRunner runner;

	// Like the native UnityPlayer.UnitySendMessage: delivered on a later frame than the call.
	public static void UnitySendMessage(string objectName, string method, string arg)
	{
		queue.Enqueue(new Message { frame = Time.frameCount, objectName = objectName, method = method, arg = arg });
		if (!runner)
		{
			var go = new GameObject("~AndroidMessages");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<AndroidMessageRunner>();
		}
	}

	internal static void Flush()
	{
		while (queue.Count > 0 && queue.Peek().frame < Time.frameCount)
		{
			var m = queue.Dequeue();
			var target = GameObject.Find(m.objectName);
			if (target) target.SendMessage(m.method, m.arg);
			else Debug.LogWarning("Android: UnitySendMessage: no object named " + m.objectName + " for " + m.method + "(" + m.arg + ")");
		}
	}
}

class AndroidMessageRunner : MonoBehaviour
{
	void Update() { AndroidPluginStandIn.Flush(); }
}
