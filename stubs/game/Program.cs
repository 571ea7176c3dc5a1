// Stand-in for the game, a host program that cannot be had here. It only shows the data files
// the game would load from its working directory, then exits.
using System;
using System.IO;

namespace GameStandIn
{
    class Program
    {
        static void Main()
        {
            Console.WriteLine("Game stand-in: these are the data files the game would load.");
            foreach (string DataFile in Directory.GetFiles("data", "*.xml", SearchOption.AllDirectories))
            {
                Console.WriteLine(DataFile);
                Console.WriteLine(File.ReadAllText(DataFile));
            }
        }
    }
}
