// Stand-in for the program's sign-in and licence backend: its settings.
using System;
using System.IO;

namespace Backend
{
    /// <summary>Settings of the backend stand-in, usually read from the command line.</summary>
    public class BackendSettings
    {
        public int Port = 8350;
        public string DataFolder;
        public string PackagesFolder;
        public int TokenExpiration = 3600;
        public string HubVersion = "1.0.0";
        public string HubUrl = "http://127.0.0.1:8350/hub";

        /// <summary>
        /// Reads --port N --data DIR --packages DIR --token-expiration N --hub-version V --hub-url U.
        /// Defaults: data = ./backend-data, packages = &lt;data&gt;/packages.
        /// </summary>
        public static BackendSettings FromArgs(string[] args)
        {
            var settings = new BackendSettings();
            for (int i = 0; i < args.Length; i++)
            {
                string name = args[i];
                string value = i + 1 < args.Length ? args[++i] : throw new ArgumentException("Missing value for " + name);
                switch (name)
                {
                    case "--port": settings.Port = int.Parse(value); break;
                    case "--data": settings.DataFolder = value; break;
                    case "--packages": settings.PackagesFolder = value; break;
                    case "--token-expiration": settings.TokenExpiration = int.Parse(value); break;
                    case "--hub-version": settings.HubVersion = value; break;
                    case "--hub-url": settings.HubUrl = value; break;
                    default: throw new ArgumentException("Unknown option " + name);
                }
            }
            if (string.IsNullOrEmpty(settings.DataFolder))
            {
                settings.DataFolder = Path.Combine(".", "backend-data");
            }
            if (string.IsNullOrEmpty(settings.PackagesFolder))
            {
                settings.PackagesFolder = Path.Combine(settings.DataFolder, "packages");
            }
            return settings;
        }
    }
}
