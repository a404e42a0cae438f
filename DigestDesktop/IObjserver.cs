/*
 * Contract the host's listener implements to receive each relayed message text.
 */
namespace Ralrilor.Digest
{
    public interface IObjserver
    {
        void Notify(string text);
    }
}
