// Stand-in for the DLMS meter: console host of MeterServer (arguments: port [table.json]; port 0 picks a free port).
using System;
using System.IO;

namespace MeterStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 0;
            var table = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "meter.json");
            var server = new MeterServer();
            server.Start(port, table);
            Console.WriteLine(server.Port);
            Console.Out.Flush();
            string line;
            while ((line = Console.ReadLine()) != null && line != "quit")
            {
                if (line.StartsWith("push "))
                    server.Push(line.Substring(5).Trim());
            }
            if (line == null)
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            server.Stop();
        }
    }
}
