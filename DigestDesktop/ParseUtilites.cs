/*
 * Text and file helpers: FindWords cuts raw text into word-like tokens with one compiled regex,
 * and SearchFileInFolders looks for a file in a folder and each of its ancestors.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;

namespace Ralrilor.Digest
{
  public static class ParseUtilites
  {
    private static Regex WordsRegex = new Regex(@"(?:\w|\\|\/|_)+(?:(?:\w|\.|:|-|\'|\\|\/|_|@)+(?:\w|\\|\/|_))?",
      RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);

    /// <summary>
    /// Поиск последовательных слов. Слова выделенні на основании регексов.
    /// </summary>
    public static List<String> FindWords(String rawText)
    {
      var result = new List<String>();
      // Null or empty input returns an empty list, never null.
      if (!string.IsNullOrEmpty(rawText))
      {
        var matches = WordsRegex.Matches(rawText);

        foreach (Match m in matches)
        {
          result.Add(m.Value);
        }
      }
      return result;
    }

    /// <summary>
    /// Поиск файла в указанном в initialPath каталоге и всех родительских папках.
    /// </summary>
    public static String SearchFileInFolders(String initialPath, string filename)
    {
      do
      {
        var res = System.IO.Path.Combine(initialPath, filename);
        if (File.Exists(res))
          return res;

        // Moves up one level, e.g. C:\a\b to C:\a; at the root the parent is null, so the loop
        // ends and an empty string is returned.
        initialPath = System.IO.Path.GetDirectoryName(initialPath);
      } while (!String.IsNullOrEmpty(initialPath));
      return "";
    }
  }
}
