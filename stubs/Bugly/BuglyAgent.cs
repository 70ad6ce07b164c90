// Stand-in for the Bugly crash-reporting agent: it takes its settings and, once its exception
// handler is on, reports each logged message at or above the configured level to the console.
using System;
using UnityEngine;

public enum LogSeverity { Log, LogWarning, LogError, LogException }

public static class BuglyAgent
{
    static LogSeverity level = LogSeverity.LogException;
    static string appId;

    public static void ConfigAutoReportLogLevel(LogSeverity severity) { level = severity; }
    public static void InitWithAppId(string id) { appId = id; }

    public static void EnableExceptionHandler()
    {
        Application.logMessageReceived -= Report;
        Application.logMessageReceived += Report;
    }

    static void Report(string condition, string stackTrace, LogType type)
    {
        LogSeverity severity = type == LogType.Exception ? LogSeverity.LogException : type == LogType.Error ? LogSeverity.LogError
            : type == LogType.Warning ? LogSeverity.LogWarning : LogSeverity.Log;
        if (severity >= level) Console.Error.WriteLine("[Bugly " + appId + "] report: " + condition);
    }
}
