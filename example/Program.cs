// The start: plays typed commands (standard input, one a line) in the game, as the host Unity would.
using System;
using UnityEngine;

Host.Start(args.Length > 0 ? int.Parse(args[0]) : 1);
string line;
while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
{
    if (line.Trim() == "" || line.StartsWith("#"))
        continue;
    Console.WriteLine("> " + line);
    try
    {
        string output = Host.Do(line);
        if (output != "")
            Console.WriteLine(output);
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + e.Message);
    }
}
