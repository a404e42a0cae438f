/*
 * Base class for converters that supplies a shared error text naming the failing file, and an
 * overridable Stop that does nothing by default.
 */
using System;

using ASCnvLib=Evmenex.ASCnvLib;

namespace Ralrilor.Digest
{
	public abstract class ErrorProcessor : BaseResponse
	{
		protected const string converterErrorComment = "File $file$ cannot be converted (text data can not be extracted from it). "+
			"File was damaged or has unsupported version.  ";

		protected string ErrorAsText(string filename, ASCnvLib::Converter.ErrorInfo errorInfo)
		{
			string errorText = "";
			// A zero code means success and gives an empty string; otherwise the text is the
			// template with the file name, then a new line, the code and the message.
			if(errorInfo.Code != 0)
			{
				errorText = converterErrorComment.Replace("$file$", filename);
				errorText+= Environment.NewLine;
				errorText += " Code = "+ errorInfo.Code + " Message = "+errorInfo.Message;
			}
			
			return errorText;
		}

		protected string ErrorAsText(string filename, string message)
		{
			string errorText = "";
				errorText = converterErrorComment.Replace("$file$", filename);
				errorText+= Environment.NewLine;
				errorText += message;
			
			return errorText;
		}

		public virtual void Stop()
		{
		}
	}
}
