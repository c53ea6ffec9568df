// The start: runs the game on the stand-in engine and reads typed commands, one a line, from standard input:
//   click NAME | hold NAME SECONDS | touch X Y SECONDS | wait SECONDS | show
// `convert` instead makes the encrypted data bins from the tables (the editor tool's part).
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Host.EnterProjectRoot();
        if (args.Length > 0 && args[0] == "convert")
            return Host.Convert() ? 0 : 1;
        Host.Boot();
        Host.Run(1f);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            Host.Command(line);
        }
        return 0;
    }
}
