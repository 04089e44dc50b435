// The start: `dotnet run --project host`. Starts the game server stand-in on loopback (unless
// GAME_SERVER_URL points elsewhere), loads the Title scene and runs frames; reads typed commands.
using System;
using UnityEngine;

var host = new GameHost();
var server = Environment.GetEnvironmentVariable("GAME_SERVER_URL") == null ? host.StartServer() : null;
host.Boot();
Engine.RunSeconds(1f);
Console.WriteLine("Commands: Name.Method [args] | click [x y] | type Name text | wait N | show | quit");
string line;
while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
{
    string output = host.Command(line);
    if (output.Length > 0) Console.Write(output.EndsWith("\n") ? output : output + "\n");
}
if (!Engine.QuitRequested) Engine.Quit();
server?.Stop();
