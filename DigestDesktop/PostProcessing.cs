/*
 * Prepares a finished result for the caller by removing repeated top-level errors and adding one
 * summary error or warning when any document reports its own. FormPostProcessResult changes the
 * given result in place and returns the same object.
 */
using System.Collections.Generic;

namespace Ralrilor.Digest
{	
	class PostProcessing
	{
		/// <summary>
		/// Compares whole ToString output rather than Text, and keeps the first of each in its
		/// original order.
		/// </summary>
		private static void RemoveSameErrors(List<LogMessage> errors)
		{
			if (errors.Count == 0)
				return;

			List<LogMessage> uniqueErrors = new List<LogMessage>();
			uniqueErrors.Add(errors[0]);
			for (int i = 1; i < errors.Count; i++)
			{
				if (!FindMessage(errors[i], uniqueErrors))
					uniqueErrors.Add(errors[i]);
			}

			errors.Clear();
			errors.AddRange(uniqueErrors);
		}

		private static bool FindMessage(LogMessage message, List<LogMessage> messages)
		{
			foreach (LogMessage msg in messages)
				if (msg.ToString() == message.ToString())
					return true;

			return false;
		}

		private static bool HaveDocsErrors(TextProcessingResult result)
		{
			foreach (Document doc in result.Documents)
				if (doc.HaveErrors())
					return true;

			return false;
		}

		private static bool HaveDocsWarnings(TextProcessingResult result)
		{
			foreach (Document doc in result.Documents)
				if (doc.HaveWarnings())
					return true;

			return false;
		}

		public static TextProcessingResult FormPostProcessResult(TextProcessingResult result)
		{
			// Deduplication runs before the summary messages are appended, so the summaries are
			// not part of that check.
			RemoveSameErrors(result.Errors);
			if (HaveDocsErrors(result))
			{
				LogMessage msgDocError = new LogMessage(LogMessage.MessageType.Fatal, "Some documents have errors.");
				result.Errors.Add(msgDocError);
			}
			if (HaveDocsWarnings(result))
			{
				LogMessage msgDocWarning = new LogMessage(LogMessage.MessageType.Warning, "Some documents have warnings.");
				result.Warnings.Add(msgDocWarning);
			}
			return result;
		}
	}
}
