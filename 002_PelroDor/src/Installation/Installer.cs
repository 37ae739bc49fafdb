using System;

namespace PelroDor.Installation
{
    /// <summary>
    /// Facts about the installed hub.
    /// </summary>
    public static class Installer
    {
        /// <summary>
        /// The path of the running executable.
        /// </summary>
        public static string GetExecutablePath()
        {
            return Environment.GetCommandLineArgs()[0];
        }
    }
}
