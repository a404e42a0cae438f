/*
 * Keeps user-added keywords in one case-insensitive dictionary per loaded morphology.
 * AddFoundEntries merges keywords that share a lemma across those dictionaries and turns each one
 * that has entries into an AdditionalKeyword entity on the document.
 */
using System;
using System.Collections.Generic;
using Ralrilor.MorphologyLoader;

namespace Ralrilor.Digest
{
	/// <summary>
	/// Дополнительные ключевики, которые добавил пользователь
	/// </summary>
	internal class AdditionalKeywords
	{
		internal List<Dictionary<string, AdditionalKeyword>> Words = new List<Dictionary<string, AdditionalKeyword>>();

		internal AdditionalKeywords()
		{
			for( int i = 0; i < MorphoLoader.Instance.Count; i++ )
			{
				Words.Add( new Dictionary<string, AdditionalKeyword>( StringComparer.InvariantCultureIgnoreCase ) );
			}
		}

		internal void AddFoundEntries( Document doc )
		{
			// This merge map uses the default case-sensitive comparer, so lemmas differing only in
			// case stay separate. The weight is taken from the first dictionary that contains the
			// lemma.
			Dictionary<string, AdditionalKeyword> all = new Dictionary<string, AdditionalKeyword>();
			foreach( var dict in Words )
			{
				foreach( var word in dict.Values )
				{
					if( word.Entries.Count > 0 )
					{
						AdditionalKeyword foundAllWord;
						if( !all.TryGetValue( word.Lemma, out foundAllWord ) )
						{
							foundAllWord = new AdditionalKeyword( word.Lemma, word.Weight );
							all.Add( foundAllWord.Lemma, foundAllWord );
						}
						foundAllWord.Entries.AddRange( word.Entries );
					}
				}
			}

			// Entity keys are numbered in merge order, giving addkw_0, addkw_1 and so on.
			int key = 0;
			foreach( var word in all.Values )
			{
				Entity ent = new Entity( EntityType.AdditionalKeyword, doc, "addkw_" + key, word.Lemma );
				ent.Entries.AddRange( word.Entries );
				doc.Entities.Add( ent.Key, ent );
				key++;
			}
		}

		internal class AdditionalKeyword
		{
			internal string Lemma;
			internal float Weight = 1;
			internal List<Fragment> Entries = new List<Fragment>();

			internal AdditionalKeyword( string lemma, float weight )
			{
				Lemma = lemma;
				Weight = weight;
			}
		}
	}
}
