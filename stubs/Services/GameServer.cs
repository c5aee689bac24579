// Stands in for the game server. Its state is <persistentDataPath>/GameServer.txt, "key = value" lines:
// "day" (date of the last daily bonus), "streak" (days in a row), "gift = GOLD 100" or "gift = RUBIES 5"
// (a gift from a friend, handed once on the next ask), "sent = ..." (what the game sent it).
// The daily bonus goes once a day: day 7 of a streak gives rubies, the others gold.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Services
{
	public static class GameServer
	{
		public class Bonus
		{
			public string kind;
			public int amount;
			public string name;
			public int day;
		}

		private static string FilePath()
		{
			return Path.Combine(Application.persistentDataPath, "GameServer.txt");
		}

		private static List<KeyValuePair<string, string>> Read()
		{
			string path = FilePath();
			return (File.Exists(path) ? File.ReadAllLines(path) : new string[0]).Where(line => line.Contains("="))
				.Select(line => new KeyValuePair<string, string>(line.Split('=')[0].Trim(), line.Substring(line.IndexOf('=') + 1).Trim())).ToList();
		}

		private static void Write(List<KeyValuePair<string, string>> state)
		{
			File.WriteAllLines(FilePath(), state.Select(pair => pair.Key + " = " + pair.Value));
		}

		private static string Get(List<KeyValuePair<string, string>> state, string key)
		{
			return state.Where(pair => pair.Key == key).Select(pair => pair.Value).FirstOrDefault();
		}

		/// <summary>The bonuses due now: today's daily bonus if not handed yet, then the waiting gifts.</summary>
		public static List<Bonus> TakeBonuses()
		{
			List<KeyValuePair<string, string>> state = Read();
			List<Bonus> bonuses = new List<Bonus>();
			string today = DateTime.Today.ToString("yyyy-MM-dd");
			if (Get(state, "day") != today)
			{
				int streak = Get(state, "day") == DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd") ? int.Parse(Get(state, "streak")) + 1 : 1;
				bool rubies = streak % 7 == 0;
				bonuses.Add(new Bonus { kind = rubies ? "RUBIES" : "GOLD", amount = rubies ? 5 : 50 * (streak % 7), name = "DailyBonus", day = streak - 1 });
				state.RemoveAll(pair => pair.Key == "day" || pair.Key == "streak");
				state.Insert(0, new KeyValuePair<string, string>("streak", streak.ToString()));
				state.Insert(0, new KeyValuePair<string, string>("day", today));
			}
			foreach (string gift in state.Where(pair => pair.Key == "gift").Select(pair => pair.Value))
			{
				string[] words = gift.Split(' ');
				bonuses.Add(new Bonus { kind = words[0], amount = int.Parse(words[words.Length - 1]), name = "Gift", day = -1 });
			}
			state.RemoveAll(pair => pair.Key == "gift");
			Write(state);
			return bonuses;
		}

		public static void Send(string what)
		{
			List<KeyValuePair<string, string>> state = Read();
			state.Add(new KeyValuePair<string, string>("sent", what));
			Write(state);
		}

		internal static List<string> Sent()
		{
			return Read().Where(pair => pair.Key == "sent").Select(pair => pair.Value).ToList();
		}
	}
}
