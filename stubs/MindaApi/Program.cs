// Starts the stand-in for the MINDA web API: MindaApi PORT DATA_FILE
using System;
using System.Threading;

namespace MindaApi
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: MindaApi PORT DATA_FILE");
                Environment.Exit(2);
            }
            new MindaApiServer(int.Parse(args[0]), args[1]).Start();
            Console.WriteLine("MINDA web API stand-in listening on http://127.0.0.1:{0}/", args[0]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
