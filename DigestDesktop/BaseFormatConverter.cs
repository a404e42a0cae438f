/*
 * Abstract base for converters that turn a file's bytes into text entities and carry a flag for
 * stripping DOS-style formatting. The Stream overload copies the whole stream, from position zero,
 * into one array and passes it to the byte-array overload.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Ralrilor.Digest
{
	public abstract class BaseFormatConverter : ErrorProcessor
	{
		private readonly bool _DosFormattingRemoved = true;
		public bool DosFormattingRemoved { get { return _DosFormattingRemoved; } }

		public abstract List<TextEntity> GetTextEntities(string filename, byte[] data);

		public BaseFormatConverter(bool removeDosFormatting)
		{
			_DosFormattingRemoved = removeDosFormatting;
		}

		public virtual List<TextEntity> GetTextEntities(string filename, Stream data)
		{
			if (data.Length > Int32.MaxValue) throw new ArgumentOutOfRangeException("Can not process files with length more then " + Int32.MaxValue + " bytes");
			byte[] bytes = new byte[data.Length];
			
			data.Position = 0;
			int read = 0, count;
			// Read can return fewer bytes than asked, so this loops until the array is full or
			// Read returns zero.
			while (read < bytes.Length && (count = data.Read(bytes, read, bytes.Length - read)) > 0)
				read += count;

			return GetTextEntities(filename, bytes);
		}
	}
}
