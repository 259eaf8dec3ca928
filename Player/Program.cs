// The start: loads the Title scene, then reads the Player's commands from standard input, one a line.
using System;

namespace Player
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Host.Register();
            Host.Start();
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                Console.Write(Host.Execute(line));
                Console.Out.Flush();
            }
        }
    }
}
