// Stand-in for Windows' route command (Route.exe). It changes no route: it reports the route it
// was asked for and exits 0.
using System;

namespace Route
{
    static class Program
    {
        static int Main(string[] args)
        {
            Console.WriteLine("route " + string.Join(" ", args) + ": OK");
            return 0;
        }
    }
}
