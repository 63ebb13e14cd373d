// The start: loads SplashScene and runs the player's commands from standard input, one a line (see GameHost.Execute).
using System;

var host = new GameHost(args.Length > 0 ? args[0] : null);
host.Start();
string line;
while (!host.HasQuit && (line = Console.ReadLine()) != null)
{
    string output = host.Execute(line);
    if (output.Length > 0)
    {
        Console.WriteLine(output);
    }
}
