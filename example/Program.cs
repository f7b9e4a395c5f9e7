// The start: plays the game from standard input, one command a line, until quit or end of input.
using System;

string prefs = "trafficgame.prefs";
for (int i = 0; i + 1 < args.Length; i++)
    if (args[i] == "--prefs") prefs = args[i + 1];

Console.WriteLine($"Traffic game started (prefs: {prefs}). Commands: wait S, tap X Y, swipe X1 Y1 X2 Y2, hold X Y S, "
                  + "scroll D, click NAME, set NAME V, screen, quit");
var player = new Player(prefs);
string line;
while (!player.HasQuit && (line = Console.ReadLine()) != null)
    player.Do(line);
if (!player.HasQuit)
    player.Do("quit");
