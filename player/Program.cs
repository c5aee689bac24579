// The player: loads the WorldMap scene and runs the commands read from standard input (README).
using System;
using UnityEngine;

public static class Program {
	public static void Main(string[] args) {
		Host.Start(Application.DefaultDataPath());
		string line;
		while ((line = Console.ReadLine()) != null) {
			Console.WriteLine("> " + line);
			string output = Host.Execute(line);
			if (output == null) {
				break;
			}
			Console.Write(output);
		}
	}
}
