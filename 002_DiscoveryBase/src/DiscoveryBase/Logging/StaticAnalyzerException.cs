/*
 * Exception type for analyzer errors, carrying a message and optionally the inner exception that
 * caused it.
 */
using System;

namespace IBM.StaticAnalyzer.DiscoveryBase.Logging
{
    public class StaticAnalyzerException : Exception
    {
        public StaticAnalyzerException(string message) : base(message)
        {
        }

        public StaticAnalyzerException(string message, Exception e) : base(message, e)
        {
        }
    }
}
