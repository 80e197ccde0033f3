// Start of the stand-in for the game's server: dotnet run --project stubs/TalvoVoServer -- --port 31001 [--key HEX32]
using System;
using System.Threading;

namespace TalvoVoServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 31001;
            byte[] key = new byte[16];
            for (int i = 0; i < args.Length; i += 2)
            {
                if (args[i] == "--port" && i + 1 < args.Length)
                {
                    port = int.Parse(args[i + 1]);
                }
                else if (args[i] == "--key" && i + 1 < args.Length)
                {
                    key = Convert.FromHexString(args[i + 1]);
                }
                else
                {
                    Console.Error.WriteLine("Usage: TalvoVoServer [--port N] [--key HEX32]");
                    return 1;
                }
            }

            PlayerStateServer server = new PlayerStateServer(port, key, Console.Out);
            Console.WriteLine("TalvoVoServer (stand-in) listening on 127.0.0.1:" + server.Port + ". Ctrl+C stops it.");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
