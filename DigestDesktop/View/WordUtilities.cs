/*
 * Splits text into the maximal runs of non-whitespace characters, keeping their order. Input that
 * is empty or all whitespace yields an empty array.
 */
#region
using System;
using System.Text.RegularExpressions;
using Evmenex.Controls;

#endregion

namespace Ralrilor.Digest.View
{
	/// <summary>
	/// Summary description for WordUtilities.
	/// </summary>
	public static class WordUtilities
	{
		public static String[] CutWords(String bigString)
		{
			Regex re = new Regex(@"\S+", RegexOptions.IgnoreCase);
			MatchCollection mc = re.Matches(bigString);
			String[] strings = new string[mc.Count];
			for (int i = 0; i < mc.Count; i++)
			{
				strings[i] = mc[i].Value;
			}
			return strings;
		}

 	}
}
