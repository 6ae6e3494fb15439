using System;
using System.Linq;
using com.unity3d.player;

// Starts the game on the menu and plays it from standard input, one command a line (see README).
Game.Launch(args.Contains("--2d"));
Console.Write(Game.Screen());
string line;
while (!UnityPlayer.currentActivity.finished && (line = Console.ReadLine()) != null)
{
    string error = Game.Command(line);
    if (error != null) Console.WriteLine(error);
    Console.Write(Game.Screen());
}
