// Stand-in for the program's sign-in and licence backend: console entry point.
using System;
using System.Threading;

namespace Backend
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            BackendSettings settings = BackendSettings.FromArgs(args);
            var quit = new ManualResetEvent(false);
            using (var server = new BackendServer(settings))
            {
                server.Start();
                Console.WriteLine("Backend stand-in listening on http://127.0.0.1:" + settings.Port + "/");
                var reader = new Thread(() =>
                {
                    // End of input is ignored: when stdin is /dev/null the server runs until killed.
                    string line;
                    while ((line = Console.In.ReadLine()) != null)
                    {
                        if (line.Trim() == "quit")
                        {
                            quit.Set();
                            return;
                        }
                    }
                });
                reader.IsBackground = true;
                reader.Start();
                quit.WaitOne();
            }
        }
    }
}
