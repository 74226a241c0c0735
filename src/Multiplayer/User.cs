/*
 * Holds one multiplayer user's name, score and level. A user is built either from plain values or
 * from a string-keyed dictionary, and ToDictionary turns it back into a dictionary with the same
 * three keys. Both constructors end in validation, so an empty name or a negative score or level
 * throws.
 */
using System;
using System.Collections.Generic;

namespace Multiplayer
{
	public class User
	{
		public string name = string.Empty;
		public int score = -1;
		public int level = -1;

		private string keyName = "name";
		private string keyScore = "score";
		private string keyLevel = "level";

		public User(string name, int score, int level)
		{
			this.name = name;
			this.score = score;
			this.level = level;
			UserValidation();
		}

		public User(Dictionary<string, object> data)
		{
			if (data.ContainsKey(keyName))
				name = (string)data[keyName];

			if (data.ContainsKey(keyScore))
				score = (int)(long)data[keyScore];

			if (data.ContainsKey(keyLevel))
				level = (int)(long)data[keyLevel];

			UserValidation();
		}

		private void UserValidation()
		{
			if (string.IsNullOrEmpty(name))
				throw new Exception("invalid name");

			if (score < 0)
				throw new Exception("invalid scope");

			if (level < 0)
				throw new Exception("invalid level");
		}

		public Dictionary<string, object> ToDictionary()
		{
			Dictionary<string, object> result = new Dictionary<string, object>();
			result.Add(keyName, name);
			result.Add(keyScore, score);
			result.Add(keyLevel, level);
			return result;
		}
	}
}
