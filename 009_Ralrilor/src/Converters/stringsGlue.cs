using System;
using System.Text;
using System.Text.RegularExpressions;

namespace Ralrilor.Converters
{
  //Тут функции удаляющие после переносов -, добавляющие пробелы после переносов, где их нет
  public static class StringsGlue
  {
    public static String RemoveNewLines(String text)
    {
      //Регулярное выражение с проверкой
      var SymbolEndLine = new Regex(@"-\s*\r\n", RegexOptions.IgnoreCase);
      //Находим все совпадения регулярного выражения выше
      text = SymbolEndLine.Replace(text, "");

      //Регулярное выражение с проверкой
      var WordEndLine = new Regex(@"[\w,]\s*(?<newline>\r\n)\s*\w", RegexOptions.IgnoreCase);

      //Находим все совпадения регулярного выражения выше
      var WordMatches = WordEndLine.Matches(text);

      var sb = new System.Text.StringBuilder();
      int i = 0;

      //Собираем строку вручную
      foreach (Match M in WordMatches)
      {
        sb.Append(text, i, M.Groups["newline"].Index - i);
        sb.Append(" ");
        i = M.Groups["newline"].Index + M.Groups["newline"].Length;
      }
      sb.Append(text, i, text.Length - i);

      return sb.ToString();
    }
  }
}
