/*
 * Abstract base for code that splits a file's bytes into named data entities.
 */
using System.Collections.Generic;

namespace Ralrilor.Digest
{		
	internal abstract class BaseExtractor : ErrorProcessor
	{
		public abstract List<DataEntity> GetDataEntities(string filename, byte[] data);
	}
}
