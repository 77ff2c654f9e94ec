/*
 * Once enabled, quits the application whenever an exception is logged; logs, warnings, asserts and
 * errors are ignored.
 */
using UnityEngine;

public class ExceptionHandler
{
    public void Enable()
    {
        Application.RegisterLogCallback(HandleProcess);
        Application.logMessageReceived += HandleProcess;
    }

    /// <summary>
    /// Detaches the handler from both log hooks that Enable attached.
    /// </summary>
    public void Disable()
    {
        Application.RegisterLogCallback(null);
        Application.logMessageReceived -= HandleProcess;
    }

    private void HandleProcess(string condition, string stacktrace, LogType type)
    {
        switch (type)
        {
            case LogType.Log: break;
            case LogType.Warning: break;
            case LogType.Assert: break;
            case LogType.Error: break;
            case LogType.Exception:

                Application.Quit();

                break;
        }
    }
}
