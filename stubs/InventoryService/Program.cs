// Stands in for the inventory server: starts it until stopped.
using System;
using System.Linq;
using System.Threading;

namespace InventoryService
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: InventoryService.exe PREFIX LOCATIONS_FILE TICKET...");
                return 2;
            }
            new InventoryServer(args[0], InventoryServer.ReadLocations(args[1]), args.Skip(2).ToArray()).Start();
            Console.WriteLine("Inventory service stand-in listening on " + args[0]);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
