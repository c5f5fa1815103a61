/*
 * Declares the sink that LogManager broadcasts to, taking plain or exception messages and disposed
 * when unregistered or shut down.
 */
using System;
using IBM.StaticAnalyzer.DiscoveryBase.Logging;

namespace IBM.StaticAnalyzer.DiscoveryBase.Interfaces
{
    public interface ILogger : IDisposable
    {
        void log(Message message);

        void log(Message message, Exception e);
    }
}
