using System.IO;

namespace Ralrilor.Digest
{
	/// <summary>
	/// A source in the list of the desktop: a file or a text from the clipboard.
	/// </summary>
	public abstract class BaseSourceItem
	{
		public abstract string View { get; }
	}

	public class FileItem : BaseSourceItem
	{
		public readonly string FilePath;

		public FileItem(string path)
		{
			FilePath = path;
		}

		public override string View
		{
			get { return FilePath; }
		}
	}

	public class ClipboardItem : BaseSourceItem
	{
		private static int _count;
		private readonly int _number;
		public readonly string Text;

		public ClipboardItem(string text)
		{
			Text = text;
			_number = ++_count;
		}

		/// <summary>
		/// Follows the language of the program, and differs for each item.
		/// </summary>
		public override string View
		{
			get { return UserMessages.Clipboard + " " + _number; }
		}
	}

	public delegate void SourcesHandler(object sender, SourceEventArgs args);

	/// <summary>
	/// How a converter got the text of a source.
	/// </summary>
	public class SourceInfo
	{
		public string FileName;
		public string Converter;
		public string TypeID;
		public bool OCR;
		public int Pages;
		public int Size;
	}

	/// <summary>
	/// Raw data of a source or of a part of a container, before it is converted to text.
	/// </summary>
	public class DataEntity : BaseResponse
	{
		public string Name;
		public readonly byte[] Data;

		public DataEntity(string name, byte[] data)
		{
			Name = name;
			Data = data;
		}
	}

	/// <summary>
	/// The dialog that asks for a name of a settings template.
	/// </summary>
	public interface ITemplateNameDialog
	{
		System.Windows.Forms.DialogResult EnterName(string name);
		string EnteredName { get; }
	}
}
