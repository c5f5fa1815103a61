/*
 * Chooses an IReader for a given item string.
 */
namespace IBM.StaticAnalyzer.DiscoveryBase
{
    public interface IReaderFactory
    {
        IReader getReader(string item);
    }
}
