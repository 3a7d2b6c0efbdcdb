using System;
using System.IO;

namespace Example
{
    // Starts the text player on a data folder (the first argument, else ./data) and reads actions from standard input.
    public static class Program
    {
        public static void Main(string[] args)
        {
            string data = Path.GetFullPath(args.Length > 0 ? args[0] : "data");
            Directory.CreateDirectory(data);
            var player = new TextPlayer(Console.Out, Console.Error);
            player.Start(data);
            player.Run(Console.In);
        }
    }
}
