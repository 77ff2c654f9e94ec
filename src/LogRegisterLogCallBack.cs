/*
 * Stores the most recent Unity log message and its stack trace in public fields, with the log
 * callback hooked only while this component is enabled.
 */
using UnityEngine;

public class LogRegisterLogCallBack : MonoBehaviour {

	public string output = "";
	public string stack = "";

	void OnEnable () {
		Application.RegisterLogCallback(HandleLog);
	}

	void OnDisable () {
		Application.RegisterLogCallback(null);
	}

	void HandleLog (string logString, string stackTrace, LogType type) {
		output = logString;
		stack = stackTrace;
	}
}
