// Stands in for the radio at the console: mono Radio.exe [address [key1 key2 key3 key4]], then one command per line.
using System;
using System.Net;

namespace Radio
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            IPAddress address = args.Length > 0 ? IPAddress.Parse(args[0]) : IPAddress.Loopback;
            RadioStandIn radio = args.Length >= 5
                ? new RadioStandIn(address, args[1], args[2], args[3], args[4])
                : new RadioStandIn(address);
            radio.Message += text => Console.WriteLine(text);
            radio.Start();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                if (line == "quit")
                {
                    break;
                }
                if (!radio.Execute(line))
                {
                    Console.WriteLine("error: " + line);
                }
            }
            radio.Stop();
            Console.WriteLine("stopped");
            return 0;
        }
    }
}
