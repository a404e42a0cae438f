/*
 * Exception type that adds nothing to Exception: each constructor forwards its message, inner
 * exception or serialization data unchanged to the base class.
 */
using System;

namespace Ralrilor.Digest
{
  public class DigestFatalException : Exception
  {
    public DigestFatalException()
      : base()
    {
    }

    public DigestFatalException(string message)
      : base(message)
    {
    }

    public DigestFatalException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    public DigestFatalException(System.Runtime.Serialization.SerializationInfo info,
                                System.Runtime.Serialization.StreamingContext context)
      : base(info, context)
    {
    }
  }
}
