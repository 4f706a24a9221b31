using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Makes up names from a chain of letter pairs: each next letter is drawn from the letters that
/// follow the same two letters in the sample names.
/// </summary>
public class MarkovNameGenerator
{
	private static readonly string[] Samples =
	{
		"alexander", "anna", "boris", "daniel", "elena", "gregory", "irina", "jasmine", "kevin", "larisa",
		"martin", "natalia", "oliver", "pavel", "roman", "sabrina", "tamara", "victor", "yaroslav", "zarina"
	};

	private const int Order = 2;
	private const int MinLength = 3;
	private const int MaxLength = 9;

	private static MarkovNameGenerator _default;

	private readonly Dictionary<string, List<char>> _chain = new Dictionary<string, List<char>>();

	public MarkovNameGenerator(string[] samples)
	{
		foreach (var sample in samples)
		{
			// Spaces pad the start, a dot marks the end.
			var word = new string(' ', Order) + sample + ".";
			for (var i = Order; i < word.Length; i++)
			{
				var key = word.Substring(i - Order, Order);
				List<char> next;
				if (!_chain.TryGetValue(key, out next))
				{
					next = new List<char>();
					_chain[key] = next;
				}

				next.Add(word[i]);
			}
		}
	}

	public static MarkovNameGenerator CreateDefault()
	{
		return new MarkovNameGenerator(Samples);
	}

	public static string GetName()
	{
		if (_default == null)
		{
			_default = CreateDefault();
		}

		return _default.GetNextName();
	}

	public string GetNextName()
	{
		while (true)
		{
			var name = new StringBuilder(new string(' ', Order));
			while (name.Length - Order <= MaxLength)
			{
				var next = _chain[name.ToString(name.Length - Order, Order)];
				var c = next[Random.Range(0, next.Count)];
				if (c == '.')
				{
					break;
				}

				name.Append(c);
			}

			var result = name.ToString().Trim();
			if (result.Length >= MinLength && result.Length <= MaxLength)
			{
				return char.ToUpper(result[0]) + result.Substring(1);
			}
		}
	}
}
