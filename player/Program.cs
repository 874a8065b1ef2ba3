using System;

namespace Player
{
    public static class Program
    {
        public static int Main()
        {
            Host.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!Host.Run(line)) return 0;
            }
            Host.Run("quit");
            return 0;
        }
    }
}
