using System;

namespace Host
{
    /// <summary>
    /// Stands in for the Unity player on a phone: registers the scenes, loads the first one and runs
    /// the frame loop on simulated time, driven by commands typed on standard input.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Commands.Start();
            Console.WriteLine("Commands: tap PATH, hold PATH, release PATH, swipe left|right, wait SECONDS, touch NAME, look, quit");
            string line;
            while ((line = Console.ReadLine()) != null && Commands.Run(line))
            {
            }
        }
    }
}
