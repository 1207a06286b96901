using System;

// Starts the game with its save folder (first argument, default ./save) and plays the commands read
// from standard input, one a line, printing what each prints.
public static class Program
{
    public static void Main(string[] args)
    {
        var player = new GamePlayer();
        player.Start(args.Length > 0 ? args[0] : "save");
        string line;
        while (!player.Quit && (line = Console.ReadLine()) != null)
            Console.Write(player.Run(line));
    }
}
