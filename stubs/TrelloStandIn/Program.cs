// Stand-in for the Trello REST API: starts TrelloServer on 127.0.0.1 at the port given (0 = a free one).
using System;
using System.Threading;

namespace TrelloStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            using (var server = new TrelloServer(args.Length > 0 ? int.Parse(args[0]) : 0))
            {
                Console.WriteLine($"Trello stand-in listening on {server.BaseUrl}");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
