using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Ralrilor.Digest
{
	/// <summary>
	/// Named entities of a text: links, phone numbers, addresses and numbers by regular expressions, then
	/// places, persons and other names by runs of capitalised words. One entity for each text, with all its entries.
	/// </summary>
	public static class NamedEntities
	{
		private static readonly Regex[] Patterns =
		{
			new Regex(@"\b(?:(?:https?|ftp)://|www\.)[^\s<>""]*[^\s<>"".,;:!?')\]]|[\w.+-]+@[\w-]+(?:\.[\w-]+)+", RegexOptions.IgnoreCase),
			new Regex(@"(?<![\w+(])[+(]?\d[\d ().-]{5,}\d(?!\w)"),
			new Regex(@"\b(?:\d{1,5} )?(?:\p{Lu}\p{Ll}+ ){1,3}(?:Street|St|Avenue|Ave|Road|Rd|Boulevard|Lane|Drive|Square|Way|Place)\b"),
			new Regex(@"(?<![\w.,])\d+(?:[.,]\d+)*(?!\w)")
		};
		private static readonly EntityType[] PatternTypes = { EntityType.Link, EntityType.PhoneNumber, EntityType.Address, EntityType.Number };
		private static readonly Regex CapitalisedRun = new Regex(@"(?<![\w.@/-])\p{Lu}[\w'-]*(?: \p{Lu}[\w'-]*)*");
		private static readonly Regex PersonName = new Regex(@"^\p{Lu}\p{Ll}+(?: \p{Lu}\p{Ll}+){1,2}$");
		private static readonly Regex PlaceWord = new Regex(@"\b(?:in|at|from|near)\s+$", RegexOptions.IgnoreCase);
		private static readonly HashSet<string> Places = new HashSet<string>(("London Paris Berlin Moscow Rome Madrid Vienna Prague " +
			"Warsaw Kyiv Tokyo Beijing Delhi Cairo Sydney Toronto Chicago Boston Washington York Europe Asia Africa America " +
			"Australia England Britain France Germany Russia China Japan India Canada Italy Spain Ukraine Poland").Split(' '));

		public static void Add(Document document, string text, List<Fragment> sentences)
		{
			Dictionary<string, Entity> found = new Dictionary<string, Entity>();
			bool[] taken = new bool[text.Length];
			for (int p = 0; p < Patterns.Length; p++)
				foreach (Match match in Patterns[p].Matches(text))
					if (PatternTypes[p] != EntityType.PhoneNumber || IsPhoneNumber(match.Value))
						Add(found, document, PatternTypes[p], match.Index, match.Value, taken);
			HashSet<int> sentenceStarts = new HashSet<int>(sentences.Select(s => s.Start));
			foreach (Match match in CapitalisedRun.Matches(text))
				AddName(found, document, text, match, sentenceStarts, taken);
			foreach (Entity entity in found.Values)
				document.Entities.Add(entity.Key, entity);
		}

		/// <summary>
		/// A run of capitalised words without its leading stop words ("The", "In"): a place when its last word
		/// is a known place or it follows "in", "at", "from" or "near", a person when it is two or three plain
		/// names, else another name. A single word
		/// that starts a sentence is no name.
		/// </summary>
		private static void AddName(Dictionary<string, Entity> found, Document document, string text, Match run, HashSet<int> sentenceStarts, bool[] taken)
		{
			string[] words = run.Value.Split(' ');
			int first = 0;
			int start = run.Index;
			while (first < words.Length && PlainEngine.StopWords.Contains(words[first].ToLowerInvariant()))
				start += words[first++].Length + 1;
			if (first == words.Length)
				return;
			string name = run.Value.Substring(start - run.Index);
			bool afterPlaceWord = PlaceWord.IsMatch(text.Substring(Math.Max(0, run.Index - 8), Math.Min(8, run.Index)));
			EntityType type = Places.Contains(words[words.Length - 1]) || afterPlaceWord && first == 0 ? EntityType.GeoPlace
				: PersonName.IsMatch(name) ? EntityType.Person : EntityType.Common;
			if (first < words.Length - 1 || !sentenceStarts.Contains(start) || type == EntityType.GeoPlace)
				Add(found, document, type, start, name, taken);
		}

		/// <summary>
		/// 7 to 15 digits that start with + or stand in three groups at least, or in two joined by a dash.
		/// </summary>
		private static bool IsPhoneNumber(string value)
		{
			int digits = value.Count(Char.IsDigit);
			int groups = Regex.Matches(value, @"\d+").Count;
			return digits >= 7 && digits <= 15 && (value[0] == '+' || groups >= 3 || (groups == 2 && value.Contains("-")));
		}

		/// <summary>
		/// Adds an entry of the text unless a part of it is already taken by another entity.
		/// </summary>
		private static void Add(Dictionary<string, Entity> found, Document document, EntityType type, int start, string text, bool[] taken)
		{
			if (Array.IndexOf(taken, true, start, text.Length) >= 0)
				return;
			for (int i = start; i < start + text.Length; i++)
				taken[i] = true;
			Entity entity;
			if (!found.TryGetValue(type + "|" + text, out entity))
			{
				entity = new Entity(type, document, "ne_" + found.Count, text);
				found.Add(type + "|" + text, entity);
			}
			entity.Entries.Add(new Fragment(start, text));
		}
	}
}
