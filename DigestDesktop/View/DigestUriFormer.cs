/*
 * Builds navigation strings of the form Document='id'Element='kind'Value='v' that name a document,
 * a part of it and an optional value within that part. Each public method concatenates the three
 * key prefixes with quoted values in that fixed order and, in most cases, passes the result
 * through Uri.EscapeUriString. For example, FormDigest("42") yields
 * Document='42'Element='Digest'Value=''. The methods share no state; they only read the readonly
 * macro fields.
 */
using System;

namespace Ralrilor.Digest.View
{
    /// <summary>
    /// Represents Digest URL composer
    /// </summary>
    public static class DigestUriFormer
    {
        #region Macros

        /// <summary>
        /// These names carry no "=" because they are only ever used as quoted values in the Element
        /// or Document slot, never as keys.
        /// </summary>
        public static readonly String macroDigest = "Digest";
        public static readonly String macroSource = "Source";
        public static readonly String macroCommonInfo = "CommonInfo";
        public static readonly String macroSentence = "Sentence";
        /// <summary>
        /// These three end in "=" because they are the key prefixes that start each slot.
        /// </summary>
        public static readonly String macroDocument = "Document=";
        public static readonly String macroValue = "Value=";
        public static readonly String macroElement = "Element=";
        public static readonly String macroRootView = "RootView";
        public static readonly String macroQueryView = "QueryView";
        #endregion
        /// <summary>
        /// Forms  url string with text represented because to enable use forwardslashes outside of hash encoding 
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static String QuotedStr(String value)
        {
            // Wrapping in single quotes marks where each value begins and ends, so a forward slash
            // inside a value is left in place rather than hash-encoded.
            return "'" + value + "'";
        }

        #region Form url command

        public static String FormEntities(String DocumentID,
            EntityType entityType)
        {
            // An empty quoted Value ('') selects the whole collection of that entity type rather
            // than one entry; EntityType.ToString() supplies the element name.
            return Uri.EscapeUriString(macroDocument + QuotedStr(DocumentID) +
                macroElement + QuotedStr(entityType.ToString()) +
                macroValue + QuotedStr(""));
        }

        public static String FormEntity(String DocumentID,
            EntityType entityType, String value, bool escape)
        {
            // When escape is false the identical string is returned unescaped, so characters such
            // as spaces stay literal; both branches must be kept in step apart from the escaping.
            if (escape)
            {
                return Uri.EscapeUriString(macroDocument + QuotedStr(DocumentID) +
                    macroElement + QuotedStr(entityType.ToString()) +
                    macroValue + QuotedStr(value));
            }
            else
            {
                return macroDocument + QuotedStr(DocumentID) +
                    macroElement + QuotedStr(entityType.ToString()) +
                    macroValue + QuotedStr(value);
            }
        }

        public static String FormDigestSentences(String DocumentID)
        {
            return Uri.EscapeUriString(macroDocument + QuotedStr(DocumentID) +
                macroElement + QuotedStr(macroSentence) +
                macroValue + QuotedStr(""));
        }

        public static String FormDigestSentence(String DocumentID,
           String value, bool escape)
        {
            if (escape)
            {
                return Uri.EscapeUriString(macroDocument + QuotedStr(DocumentID) +
                    macroElement + QuotedStr(macroSentence) +
                    macroValue + QuotedStr(value));
            }
            else
            {
                return macroDocument + QuotedStr(DocumentID) +
                    macroElement + QuotedStr(macroSentence) +
                    macroValue + QuotedStr(value);
            }
        }

        public static String FormSource(String DocumentID)
        {
            return Uri.EscapeUriString(macroDocument + QuotedStr(DocumentID) +
                   macroElement + QuotedStr(macroSource) +
                   macroValue + QuotedStr(""));
        }

        public static String FormDigest(String DocumentID)
        {
            return Uri.EscapeUriString(macroDocument + QuotedStr(DocumentID) +
                   macroElement + QuotedStr(macroDigest) +
                   macroValue + QuotedStr(""));
        }

        public static String FormCommonInfo(String DocumentID)
        {
            return Uri.EscapeUriString(macroDocument + QuotedStr(DocumentID) +
                  macroElement + QuotedStr(macroCommonInfo) +
                  macroValue + QuotedStr(""));
        }
        /// <summary>
        /// The view name occupies the Document slot, with empty Element and Value, so this string
        /// addresses no particular document.
        /// </summary>
        public static String FormRootView()
        {
            return Uri.EscapeUriString(macroDocument + QuotedStr(macroRootView) +
                macroElement + QuotedStr("") +
                macroValue + QuotedStr(""));
        }
        public static String FormQueryView()
        {
            return Uri.EscapeUriString(macroDocument + QuotedStr(macroQueryView) +
                macroElement + QuotedStr("") +
                macroValue + QuotedStr(""));
        }
        /// <summary>
        /// Empty Element and Value address the document as a whole rather than one of its parts.
        /// </summary>
        public static String FormDocumentView(String DocumentID)
        {
            return Uri.EscapeUriString(macroDocument + QuotedStr(DocumentID) +
                macroElement + QuotedStr("") +
                macroValue + QuotedStr(""));
        }
        #endregion
    }
}
