/*
 * Renders the processed sources as an HTML tree. SourcesAsHtml tags each document name with its
 * 1-based position, builds a SourceTreeNode tree in which names containing backslashes are grouped
 * under nodes named by their first path segment, and renders the tree from resource templates.
 * Input files with no matching document are then appended as flat entries marked "[has no text]".
 * Every rendered entry gets a small shell icon saved as a PNG in a per-process temp folder.
 * _processResult holds the current result only for the duration of a SourcesAsHtml call.
 */
#region
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Text;
using Etier.IconHelper;
using Ralrilor.Digest.View;

#endregion

namespace Ralrilor.Digest.View
{
	public static class HtmlFormer
	{
		/// <summary>
		/// Set at the start of SourcesAsHtml and reset to null at its end; CheckRequisitions inside
		/// SourceTreeNode reads QueryParams from it.
		/// </summary>
		private static TextProcessingResult _processResult = null;

		private static readonly String macroLink = "$$Link$$";
		private static readonly String macroTextForLink = "$$TextLink$$";
		private static readonly String macroPicturePath = "$$PicturePath$$";
		private static readonly String macroUrl = "$$Url$$";
		private static String _macroHasNoText = "[has no text]";

		/// <summary>
		/// A GUID-named folder inside IOSync.GuidTempFolder, computed once at type initialisation;
		/// each saved icon adds another GUID-named PNG here.
		/// </summary>
		public static String IconPath = Path.Combine(IOSync.GuidTempFolder, Guid.NewGuid().ToString());

		/// <summary>
		/// Asks for the small icon associated with the given file name and saves it as PNG.
		/// Failures are swallowed, and the path is returned even when nothing was written.
		/// </summary>
		private static String GetAndSaveIcon(String fileNameToSave)
		{
			CreateTempDir(IconPath);
			String fileName = Path.Combine(IconPath, Guid.NewGuid() + ".png");
			try
			{
				using (Icon ico = IconReader.GetFileIcon(fileNameToSave, IconReader.IconSize.Small, false))
				using (Bitmap bitmap = ico.ToBitmap())
				{
					bitmap.Save(fileName, ImageFormat.Png);
				}
			}
			catch
			{
			}			
			return fileName;
		}

		private static void CreateTempDir(String path)
		{
			try
			{
				if (!Directory.Exists(path))
				{
					Directory.CreateDirectory(path);
				}
			}
			catch
			{							
			}
		}

		private static String FormHtmlLinkNode(String name, String url)
		{
			String iconFile = GetAndSaveIcon(name);
			// iconFile is already a full path, and Path.Combine returns its second argument when
			// that argument is rooted, so picturePath equals iconFile.
			String picturePath = Path.Combine(IconPath, iconFile);
			String s = Resource.TreeNodeSource.Replace(macroPicturePath, picturePath);
			return s.Replace(macroUrl, url);
		}

		public static String SourcesAsHtml(TextProcessingResult result)
		{
			// Must be set before the tree is built so that node methods can consult the requested
			// outputs.
			_processResult = result;
			var sources = new List<String>();
			int docNumber = 0;
			foreach (Document doc in result.Documents)
			{
				docNumber++;
				// Entries look like "name|n" with n starting at 1. For example, a second document
				// named "a.zip\b.txt" becomes "a.zip\b.txt|2".
				sources.Add(doc.Name + "|" + docNumber);
			}

			var root = new SourceTreeNode("", "", sources);
			var sb = new StringBuilder();
			sb.Append(root.ViewAsHtml());
			foreach (String file in result.Files)
			{
				// A file counts as having text if a document has the same name or lives beneath it
				// as "file\...".
				if (!ExistAsText(result.Documents, file))
				{
					// The url slot gets the HTML-encoded file name rather than a link, followed by
					// the no-text marker and a closing </UL>.
					sb.Append(FormHtmlLinkNode(file, WebUtility.HtmlEncode(file)) + _macroHasNoText + "</UL>");
				}
			}
			_processResult = null;
			return sb.ToString();
		}

		private static bool ExistAsText(List<Document> docs, String file)
		{
			foreach (Document doc in docs)
			{
				// Both comparisons ignore case. The prefix test requires the backslash, so "a.zip"
				// matches "a.zip\b.txt" but not "a.zipx".
				if (doc.Name.Equals(file, StringComparison.OrdinalIgnoreCase) || doc.Name.IndexOf(file + "\\", StringComparison.OrdinalIgnoreCase) == 0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// One entry of the source tree. Leaves carry a document ID and a link; inner nodes stand
		/// for a first path segment and own child nodes.
		/// </summary>
		private class SourceTreeNode
		{
			public readonly String Name;
			public readonly string Uri;
			public readonly int DocumentID;
			private readonly String DocIdSeparator = "|";

			private List<SourceTreeNode> Nodes = new List<SourceTreeNode>();
			private StringBuilder sb = new StringBuilder();
 
			public SourceTreeNode(String name, int docID, String url)
			{
				Name = name;
				Uri = url;
				DocumentID = docID;
			}

			/// <summary>
			/// Repeats two steps until no entry still contains a path separator. First, every entry
			/// without a backslash after position 0 becomes a leaf and is removed. Then the first
			/// remaining entry's first segment is taken as an archive, and all entries under it are
			/// moved into a recursively built child node. Example: "a.zip\b.txt|2" gives node
			/// "a.zip" with child "b.txt|2" and leaf "b.txt" with ID 2.
			/// </summary>
			public SourceTreeNode(String name, String url, List<String> files)
			{
				Name = name;
				Uri = url;
				var workSource = new List<string>();
				var deletedSource = new List<string>();


				workSource.AddRange(files);
				while (true)
				{
					foreach (String source in workSource)
					{
						var indexSlash = source.IndexOf("\\");
						if (indexSlash <= 0)
						{
							// The name is everything before the last '|', so names that themselves
							// contain '|' keep it.
							String fileName = source.Substring(0, source.LastIndexOf(DocIdSeparator));
							var node = new SourceTreeNode(fileName, Convert.ToInt32(GetDocID(source)), FormUri(GetDocID(source), fileName, false));
							Nodes.Add(node);
							deletedSource.Add(source);
						}
					}

					DeleteUsedFiles(workSource, deletedSource);
					
					var archive =	GetArchive(workSource);
					if (archive == null)
					{
						return;
					}
					var realFilesFromArchive = CutFilesFromSameArchive(workSource,archive);
					// The archive node's link uses the document ID of its first contained entry.
					var archiveNode = new SourceTreeNode(archive, FormUri(GetDocID(realFilesFromArchive[0]), archive, false), realFilesFromArchive);
					Nodes.Add(archiveNode);
				}
			}

			private void DeleteUsedFiles(List<string> work, List<string> del)
			{
				foreach (var delFile in del)
				{
					work.Remove(delFile);
				}
			}

			/// <summary>
			/// Returns the text after the last '|', e.g. "b.txt|12" gives "12".
			/// </summary>
			private string GetDocID(String sourceName)
			{
				var ind = sourceName.LastIndexOf(DocIdSeparator);
				return sourceName.Substring(ind + 1, sourceName.Length - 1 - ind);
			}

			private bool CheckRequisitions(Requisitions requisition)
			{
				if ((_processResult.QueryParams.Requisitions & requisition) == 0)
				{
					return false;
				}
				return true;
			}

			///<summary>
			/// Возвращает строку с тэгом для доступа к источнику/дайджесту
			///</summary>
			///<param name="docId"> идентификатор документа</param>
			///<param name="textForLink"> напечатанный текст</param>
			///<param name="requisition"> что требовать - источник или дайджест?</param>
			///<returns> возвращает строку</returns>
			private String FormDSUri(String docId, String textForLink, Requisitions requisition)
			{
				// Returns an empty string unless the requested output was part of the query.
				if (CheckRequisitions(requisition))
				{
					String urlForDs = "";
					if (requisition == Requisitions.Digest)
					{
						urlForDs = DigestUriFormer.FormDigest(docId);
					}
					else if (requisition == Requisitions.Source)
					{
						urlForDs = DigestUriFormer.FormSource(docId);
					}

					var  s = Resource.LinkedColoredSentence.Replace(macroLink, urlForDs);
					s = s.Replace(macroTextForLink, textForLink);
					return " <B>(" + s + ")</B>";
				}
				return "";
			}

			///<summary>
			/// Возвращает строку с тэгом для доступа представления исходного документа
			///</summary>
			///<param name="docId"> идентификатор документа</param>
			///<param name="textForLink"> напечатанный текст</param>
			///<param name="rootView"> это "корневой" (документ) или внутренний (вьюшка)</param>
			///<returns> возвращает строку</returns>
			private String FormUri(String docId, String textForLink, Boolean rootView)
			{
				// The visible text is HTML-encoded before insertion. Source and Digest links are
				// appended only when rootView is true.
				String urlForDs = DigestUriFormer.FormDocumentView(docId);
				String s = Ralrilor.Digest.View.Resource.LinkedColoredSentence.Replace(macroLink, urlForDs);
				
				s = s.Replace(macroTextForLink, WebUtility.HtmlEncode(textForLink));
				if (rootView)
				{
					s = s + "  " + FormDSUri(docId, "Source",Requisitions.Source) + "  " + FormDSUri(docId, "Digest",Requisitions.Digest);
				}
				return s;
			}
			///<summary>
			/// Трансформирует дерево в его представление в HTML-формате
			///</summary>
			public string ViewAsHtml()
			{
				// With no children, the buffer is cleared and an empty string is returned.
				if (Nodes.Count > 0)
				{
					ReturnHtmlTree(this);
				}
				else
				{
					sb.Remove(0, sb.Length);
				}
				return sb.ToString();
			}

			/// <summary>
			/// A depth-first walk. A node with children emits its link before its subtree and a
			/// closing &lt;/UL&gt; after it; a leaf emits its link and &lt;/UL&gt; together. Every
			/// emitted link is therefore paired with exactly one &lt;/UL&gt;, and the root itself
			/// emits nothing.
			/// </summary>
			private void ReturnHtmlTree(SourceTreeNode parent)
			{
				foreach (var node in parent.Nodes)
				{
					if (node.Nodes.Count != 0)
					{
						sb.Append(FormHtmlLinkNode(node.Name, node.Uri));
					}
					ReturnHtmlTree(node);
				}
				if (parent.Nodes.Count == 0)
				{
					sb.Append(FormHtmlLinkNode(parent.Name, parent.Uri) + "</UL>");
				}
				else if (parent != this)
				{
					sb.Append("</UL>");
				}
			}

			///<summary>
			/// Возвращает имя архива, содержащего файл с "абсолютным путем"(после конвертации)
			///</summary>
			///<param name="files">список обыных файлов</param>
			private static String GetArchive(List<String> files)
			{
				// Only a backslash after position 0 counts, matching the leaf test in the
				// constructor.
				foreach (String file in files)
				{
					var indexSlash = file.IndexOf("\\");
					if (indexSlash > 0)
					{
						return file.Substring(0, indexSlash);
					}
				}
				return null;
			}

			///<summary>
			/// Отрезает часть файла до имени архива
			///</summary>
			///<param name="files">список файлов</param>
			///<param name="archive">имя архива</param>
			private static List<String> CutFilesFromSameArchive(List<String> files, String archive)
			{
				var archiveFiles = new List<String>();
				var takenFiles = new List<String>();

				foreach (var file in files)
				{
					// Matching needs the segment followed by a backslash, and the match is
					// case-sensitive. Matched entries lose the "archive\" prefix and are removed
					// from the caller's list.
					if (file.IndexOf(archive + "\\") == 0)
					{
						var pathInArchive = file.Substring(archive.Length + 1);
						archiveFiles.Add(pathInArchive);
						takenFiles.Add(file);
					}
				}

				foreach (var takenFile in takenFiles)
				{
					files.Remove(takenFile);
				}
				return archiveFiles;
			}
		}
	}
}
