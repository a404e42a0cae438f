// Namespaces that files of the first commit import but take nothing from.
namespace Zenvavan.Ralrilor.Digest.Client
{
}

namespace Zenvavan.Ralrilor.GenericDigest
{
}

namespace Zenvavan.Texts.TextProcessing
{
}

namespace Atom.Communications.Streams
{
}

namespace Ralrilor.Transport
{
}

namespace Ralrilor.Digest.Grams.GramsOperations
{
}

namespace Ralrilor.Digest.ParamsSerialization
{
}

namespace SDTranslator
{
}
