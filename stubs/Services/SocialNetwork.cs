// Stands in for the social network: the player's login state and the people the network knows.
// The people come from <persistentDataPath>/Friends.txt (written with examples when absent), which the user
// edits: one person a line, "uid | name | online (yes/no) | progress"; the first line is the player.
// progress: "-" for a friend who does not play yet (one to invite), else campaigns split by ';', each
// "Campaign: score score ..." with the best score of each level in order (0 for a level not won).
// An empty file means the player has no account. The login state is kept in SocialSession.txt beside it.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Services
{
	public static class SocialNetwork
	{
		public class Person
		{
			public string uid;
			public string name;
			public bool online;
			public string progress;
		}

		private const string Example = "# uid | name | online | progress (see the README)\n"
			+ "me | Alex Player | yes |\n"
			+ "f1 | Anna Berg | yes | Meadow: 250 180\n"
			+ "f2 | Boris Kern | no | Meadow: 120\n"
			+ "f3 | Clara Dorn | yes | Meadow: 300 0\n"
			+ "f4 | Denis Ross | no | Meadow: 310 220 150 290; Castle: 200\n"
			+ "f5 | Eva Lind | no | -\n";

		private static string FilePath(string name)
		{
			return Path.Combine(Application.persistentDataPath, name);
		}

		public static List<Person> People()
		{
			string path = FilePath("Friends.txt");
			if (!File.Exists(path))
			{
				File.WriteAllText(path, Example);
			}
			return File.ReadAllLines(path).Where(line => line.Trim().Length > 0 && !line.StartsWith("#"))
				.Select(line => (line + "|||").Split('|').Select(field => field.Trim()).ToArray())
				.Select(f => new Person { uid = f[0], name = f[1], online = f[2] == "yes", progress = f[3] }).ToList();
		}

		/// <summary>The network the player logged in with, or null.</summary>
		public static string Network()
		{
			string path = FilePath("SocialSession.txt");
			return File.Exists(path) ? File.ReadAllText(path).Trim() : null;
		}

		public static void Login(string network)
		{
			File.WriteAllText(FilePath("SocialSession.txt"), network);
		}
	}
}
