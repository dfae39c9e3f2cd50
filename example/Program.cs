// Starts ComboQuest on the Unity stand-in: `dotnet run --project example -- SAVE_FOLDER [SEED]`,
// then reads the player's input from stdin, one command a line (see Player.Do).
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        string saveFolder = args.Length > 0 ? args[0] : "save";
        int seed = args.Length > 1 ? int.Parse(args[1]) : 1;
        Player player = new Player(saveFolder, seed);
        string line;
        while (!player.IsOver && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            string output = player.Do(line);
            if (output.Length > 0)
            {
                Console.WriteLine(output);
            }
        }
        return 0;
    }
}
