// Stands in for the morphology plug-ins (language engines) that the program loads from <exe dir>/Morph:
// an English engine with plain base forms (lower case, common suffixes stripped).
using System.Collections.Generic;
using System.Globalization;

namespace Ralrilor.Digest
{
	public class EnglishMorphoEngineCreator : MorphoEngineCreator
	{
		public override IEnumerable<AbstractMorphoEngine> CreateAllEngines()
		{
			return new AbstractMorphoEngine[] { new EnglishMorphoEngine() };
		}

		public override IEnumerable<MorphoEngineOptions> EnumEngines()
		{
			return new MorphoEngineOptions[] { new MorphoEngineOptions(new CultureInfo("en"), true) };
		}
	}

	public class EnglishMorphoEngine : AbstractMorphoEngine
	{
		public override string GetBaseForm(string wholeForm)
		{
			string word = wholeForm.ToLowerInvariant();
			if (word.Length > 4 && word.EndsWith("ies"))
				return word.Substring(0, word.Length - 3) + "y";
			if (word.Length > 4 && (word.EndsWith("sses") || word.EndsWith("xes") || word.EndsWith("ches") || word.EndsWith("shes")))
				return word.Substring(0, word.Length - 2);
			if (word.Length > 3 && word.EndsWith("s") && !word.EndsWith("ss") && !word.EndsWith("us") && !word.EndsWith("is"))
				return word.Substring(0, word.Length - 1);
			if (word.Length > 5 && word.EndsWith("ing"))
				return word.Substring(0, word.Length - 3);
			if (word.Length > 4 && word.EndsWith("ed"))
				return word.Substring(0, word.Length - 2);
			return word;
		}
	}
}
