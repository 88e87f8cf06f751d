// The start: does Unity's part for Flip Flop Solitaire. Builds the Loader scene, then reads one command a
// line from standard input, runs it and prints what it shows on standard output.
using System;

namespace FlipFlopHost
{
	static class Program
	{
		static void Main()
		{
			Commands.Start();
			string line;
			while ((line = Console.ReadLine()) != null) {
				string output = Commands.Run(line);
				if (output.Length > 0)
					Console.WriteLine(output);
				if (line.Trim() == "quit")
					break;
			}
		}
	}
}
