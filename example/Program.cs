// The example's start: Unity's player options -screen-width and -screen-height, then the game runs
// on the commands typed on standard input, one a line (see README.md).
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		int width = Screen.width, height = Screen.height;
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "-screen-width")
			{
				width = int.Parse(args[i + 1]);
			}
			if (args[i] == "-screen-height")
			{
				height = int.Parse(args[i + 1]);
			}
		}
		Screen.SetResolution(width, height, true);

		var host = new Host();
		host.Wait(1);
		string line;
		while ((line = Console.ReadLine()) != null && host.Run(line))
		{
		}
		return 0;
	}
}
