// Stand-in for the app's back-end: dotnet run --project stubs/Server -- --port P --http H [--audio A] [--data DIR]
using System;
using System.Threading;

namespace StandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 0, http = 0, audio = 0;
            string data = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--http": http = int.Parse(args[i + 1]); break;
                    case "--audio": audio = int.Parse(args[i + 1]); break;
                    case "--data": data = args[i + 1]; break;
                }
            using (Host host = StandInServer.Start(port, http, audio, data))
            {
                Console.WriteLine("Stand-in server on 127.0.0.1: command/status port " + host.Port + ", audio port " + host.AudioPort + ", http (proxy) port " + host.HttpPort);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
