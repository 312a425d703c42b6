// The start: plays the Unity player's part. It builds the first scene, steps frames and reads
// one command a line from standard input (see README).
using System;

namespace GameHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Host host = new Host(Console.Out);
            host.Start();
            string line;
            while (!host.Quit && (line = Console.ReadLine()) != null)
            {
                host.Execute(line);
            }
            return 0;
        }
    }
}
