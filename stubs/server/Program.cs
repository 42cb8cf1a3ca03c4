// Stand-in for the game's web server and download host: starts StubServer for a user.
// Usage: dotnet run --project stubs/server -- http://127.0.0.1:5080/ [VERSION [CHANGED_BUNDLE ...]]
// (androidVersion.html announces the version and the bundles changed in it).
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
            using (StubServer server = new StubServer(prefix))
            {
                if (args.Length > 1)
                {
                    server.Version = args[1];
                    server.ChangedBundles = args[2..];
                }
                Console.WriteLine("listening on " + prefix);
                // Runs until killed; does not read stdin, so it keeps running in the background.
                new ManualResetEvent(false).WaitOne();
            }
        }
    }
}
