using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Ralrilor.MorphologyLoader;

namespace Ralrilor.Digest
{
	/// <summary>
	/// The plain digest engine of one text: its paragraphs (one per line) and their sentences, its words and
	/// their base forms, keywords by frequency, the sentences with the most keyword weight as the digest,
	/// and the named entities. It fills only what the Requisitions ask for.
	/// </summary>
	public class PlainEngine
	{
		public static readonly HashSet<string> StopWords = new HashSet<string>((
			"a about above after again against all also am an and any are as at be because been before being below every " +
			"between both but by can could did do does doing down during each few for from further had has have having " +
			"he her here hers herself him himself his how i if in into is it its itself just may me might more most must " +
			"my myself no nor not now of off on once only or other our ours out over own same she should so some such " +
			"than that the their theirs them themselves then there these they this those through to too under until up " +
			"us very was we were what when where which while who whom why will with would you your yours").Split(' '));

		private static readonly Regex LineRegex = new Regex(@"\S(?:[^\r\n]*\S)?");
		private static readonly Regex SentenceRegex = new Regex(@"\S.*?(?:[.!?]+(?=\s|$)|$)");
		private static readonly MorphoEngineInfo Morphology = ChooseMorphology();

		private readonly string _text;
		private readonly TextProcessParams _params;
		private readonly List<Paragraph> _paragraphs = new List<Paragraph>();
		private readonly List<Fragment> _sentences = new List<Fragment>();
		private readonly List<string> _words;
		/// <summary>
		/// One for each of _words; Index is where the word starts in the text.
		/// </summary>
		private readonly List<ProcessedWord> _processed = new List<ProcessedWord>();
		/// <summary>
		/// Base forms of the keywords and how often their keywords stand in the text.
		/// </summary>
		private readonly Dictionary<string, int> _weights = new Dictionary<string, int>();

		public PlainEngine(string text, TextProcessParams queryParams)
		{
			_text = text;
			_params = queryParams;
			foreach (Match line in LineRegex.Matches(text))
			{
				_paragraphs.Add(new Paragraph(line.Index, line.Value));
				foreach (Match sentence in SentenceRegex.Matches(line.Value))
					_sentences.Add(new Fragment(line.Index + sentence.Index, sentence.Value));
			}
			HashSet<string> stopWords = new HashSet<string>(StopWords);
			foreach (WeightedWordItem word in queryParams.LocalStopWords)
			{
				stopWords.Add(word.Word.ToLowerInvariant());
				stopWords.Add(BaseForm(word.Word));
			}
			_words = ParseUtilites.FindWords(text);
			int position = 0;
			int sentenceNum = 0;
			foreach (string word in _words)
			{
				int start = text.IndexOf(word, position, StringComparison.Ordinal);
				position = start + word.Length;
				while (sentenceNum + 1 < _sentences.Count && _sentences[sentenceNum + 1].Start <= start)
					sentenceNum++;
				ProcessedWord processed = new ProcessedWord(start, sentenceNum, Morphology == null ? InvariantCultureInfo.Instance : Morphology.Language, false);
				processed.Lemmas = new string[] { BaseForm(word) };
				processed.StopWord = word.Length < 2 || !word.Any(Char.IsLetter) || stopWords.Contains(word.ToLowerInvariant()) || stopWords.Contains(processed.Lemmas[0]);
				_processed.Add(processed);
			}
		}

		public void Fill(Document document)
		{
			List<Entity> keywords = FindKeywords(document);
			if ((_params.Requisitions & Requisitions.Source) != 0)
			{
				document.Text = _text;
				document.Paragraphs = _paragraphs;
			}
			if ((_params.Requisitions & Requisitions.Digest) != 0)
				document.Digest.Sentences.AddRange(ChooseSentences());
			if ((_params.Requisitions & Requisitions.Keywords) != 0)
			{
				foreach (Entity keyword in keywords)
					document.Entities.Add(keyword.Key, keyword);
				AddAdditionalKeywords(document);
			}
			if ((_params.Requisitions & Requisitions.Entities) != 0)
				NamedEntities.Add(document, _text, _sentences);
		}

		/// <summary>
		/// Base forms, and with DetectSetExpression pairs of adjacent ones, by how often they stand in the text,
		/// stop words left out: KeywordsNumber of them, or with 0 those that repeat, at most the root of their number.
		/// </summary>
		private List<Entity> FindKeywords(Document document)
		{
			Dictionary<string, Entity> found = new Dictionary<string, Entity>();
			for (int i = 0; i < _processed.Count; i++)
			{
				if (_processed[i].StopWord)
					continue;
				Count(found, document, Lemma(i), i, i);
				if (_params.DetectSetExpression && IsPair(i))
					Count(found, document, Lemma(i) + " " + Lemma(i + 1), i, i + 1);
			}
			List<KeyValuePair<string, Entity>> ranked = found.Where(k => k.Value.Entries.Count > 1 || !k.Key.Contains(' '))
				.OrderByDescending(k => k.Value.Entries.Count).ToList();
			int number = _params.KeywordsNumber;
			if (number <= 0)
				number = Math.Min(Math.Min(20, (int)Math.Ceiling(Math.Sqrt(found.Count))), ranked.Count(k => k.Value.Entries.Count > 1));
			List<Entity> keywords = new List<Entity>();
			foreach (KeyValuePair<string, Entity> keyword in ranked.Take(number))
			{
				keywords.Add(keyword.Value);
				foreach (string lemma in keyword.Key.Split(' '))
					_weights[lemma] = (_weights.ContainsKey(lemma) ? _weights[lemma] : 0) + keyword.Value.Entries.Count;
			}
			return keywords;
		}

		/// <summary>
		/// Whether the word and the next one are non-stop words with only spaces between them.
		/// </summary>
		private bool IsPair(int word)
		{
			if (word + 1 == _processed.Count || _processed[word + 1].StopWord)
				return false;
			int end = _processed[word].Index + _words[word].Length;
			return _text.Substring(end, _processed[word + 1].Index - end).Trim(' ', '\t').Length == 0;
		}

		private void Count(Dictionary<string, Entity> found, Document document, string lemmas, int first, int last)
		{
			Fragment fragment = Fragment(first, last);
			Entity keyword;
			if (!found.TryGetValue(lemmas, out keyword))
			{
				keyword = new Entity(EntityType.Keyword, document, "kw_" + lemmas, fragment.Text);
				found.Add(lemmas, keyword);
			}
			keyword.Entries.Add(fragment);
		}

		/// <summary>
		/// The sentences with the most keyword weight, in text order: DigestSize of them, or -DigestSize/100 percent;
		/// at least one, at most all.
		/// </summary>
		private List<Fragment> ChooseSentences()
		{
			int[] scores = new int[_sentences.Count];
			foreach (ProcessedWord word in _processed)
			{
				int weight;
				if (!word.StopWord && _weights.TryGetValue(word.Lemmas[0], out weight))
					scores[word.SentenceNum] += weight;
			}
			int size = _params.DigestSize > 0 ? _params.DigestSize : (int)Math.Round(_sentences.Count * -_params.DigestSize / 10000.0);
			size = Math.Min(Math.Max(size, 1), _sentences.Count);
			return Enumerable.Range(0, _sentences.Count).OrderByDescending(i => scores[i]).Take(size)
				.OrderBy(i => i).Select(i => _sentences[i]).ToList();
		}

		/// <summary>
		/// The user's keywords, matched by base form in each language they are given for.
		/// </summary>
		private void AddAdditionalKeywords(Document document)
		{
			AdditionalKeywords additional = new AdditionalKeywords();
			for (int e = 0; e < MorphoLoader.Instance.Count; e++)
			{
				MorphoEngineInfo engine = MorphoLoader.Instance[e];
				foreach (WeightedWordItem item in _params.AdditionalKeywords)
				{
					string lemma = engine.Engine.GetBaseForm(item.Word);
					if ((item.Language.Name == "" || item.Language.TwoLetterISOLanguageName == engine.Language.TwoLetterISOLanguageName)
						&& !additional.Words[e].ContainsKey(lemma))
						additional.Words[e].Add(lemma, new AdditionalKeywords.AdditionalKeyword(lemma, item.Weight));
				}
				for (int i = 0; i < _words.Count && additional.Words[e].Count > 0; i++)
				{
					AdditionalKeywords.AdditionalKeyword keyword;
					if (additional.Words[e].TryGetValue(engine.Engine.GetBaseForm(_words[i]), out keyword))
						keyword.Entries.Add(Fragment(i, i));
				}
			}
			additional.AddFoundEntries(document);
		}

		/// <summary>
		/// The text from the first word to the last one.
		/// </summary>
		private Fragment Fragment(int first, int last)
		{
			int start = _processed[first].Index;
			return new Fragment(start, _text.Substring(start, _processed[last].Index + _words[last].Length - start));
		}

		private string Lemma(int word)
		{
			return _processed[word].Lemmas[0];
		}

		private static string BaseForm(string word)
		{
			return (Morphology == null ? word : Morphology.Engine.GetBaseForm(word)).ToLowerInvariant();
		}

		/// <summary>
		/// The English engine of the morphology plug-ins, or the first one; none gives lower case words.
		/// </summary>
		private static MorphoEngineInfo ChooseMorphology()
		{
			MorphoEngineInfo chosen = null;
			for (int i = 0; i < MorphoLoader.Instance.Count; i++)
				if (chosen == null || MorphoLoader.Instance[i].Language.TwoLetterISOLanguageName == "en")
					chosen = MorphoLoader.Instance[i];
			return chosen;
		}
	}
}
