/*
 * Formats each message with the local time, appends it to log.txt under Application.dataPath and
 * echoes it to the Unity console.
 */
using System;
using System.IO;
using UnityEngine;

namespace PelroDor.Services
{
    /// <summary>
    /// Appends time-stamped lines to log.txt in the application's data folder.
    /// </summary>
    public static class Log
    {
        private static readonly object fileLock = new object();

        public static void LogString(string message)
        {
            string line = string.Format("[{0:yyyy-MM-dd HH:mm:ss}] {1}", DateTime.Now, message);
            // The lock keeps appends from concurrent threads from overlapping in the file.
            lock (fileLock)
            {
                File.AppendAllText(Path.Combine(Application.dataPath, "log.txt"), line + Environment.NewLine);
            }
            Debug.Log(line);
        }
    }
}
