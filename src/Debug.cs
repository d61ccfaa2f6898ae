/*
 * Forwards logging to UnityEngine.Debug, but most calls pass through only when isDebugBuild is
 * true; DrawLine always forwards, and LogG has its own switch, isDebugG. This class sits in the
 * global namespace, so unqualified Debug calls in these files bind to it ahead of the imported
 * UnityEngine.Debug.
 */
using UnityEngine;

public static class Debug {
	public static bool isDebugG;
	public static bool isDebugBuild = false;

	public static void Log(object message){
		if(isDebugBuild){
			// Only this overload adds a wall-clock prefix of hours, minutes, seconds and
			// hundredths, such as "14-05-09-37 : ".
			UnityEngine.Debug.Log(System.DateTime.Now.ToString("HH-mm-ss-ff") + " : " + message);
		}
	}

	public static void Log(object message, Object context){
		if(isDebugBuild){
			UnityEngine.Debug.Log(message, context);
		}
	}

	public static void DrawLine(Vector3 from, Vector3 to, Color color){
		UnityEngine.Debug.DrawLine(from, to, color);
	}

	public static void LogError(object message){
		if(isDebugBuild){
			UnityEngine.Debug.LogError(message);
		}
	}

	public static void LogError(object message, Object context){
		if(isDebugBuild){
			UnityEngine.Debug.LogError(message, context);
		}
	}

	public static void LogWarning(object message){
		if(isDebugBuild){
			// ToString is called here before forwarding, so a null message throws instead of being
			// logged.
			UnityEngine.Debug.LogWarning(message.ToString());
		}
	}

	public static void LogWarning(object message, Object context){
		if(isDebugBuild){
			UnityEngine.Debug.LogWarning(message.ToString(), context);
		}
	}

	public static void WriteLine(object message){
		if(isDebugBuild){
			UnityEngine.Debug.Log(message);
		}
	}

	public static void Assert(bool b, object message){
		// Logs when the condition is true, and only in debug builds.
		if(isDebugBuild && b){
			UnityEngine.Debug.Log(message);
		}
	}

	public static void LogG(string msg){
		if(isDebugG){
			UnityEngine.Debug.Log(msg);
		}
	}

	internal static void Assert(bool v){
	}
}
