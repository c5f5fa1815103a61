using System;

namespace IBM.StaticAnalyzer.DiscoveryBase.Logging
{
    /// <summary>
    /// Exception to signal a run time error that should not signal the beginning of a discovery failure,
    /// but instead contextual information that may help debug project discovery.
    /// </summary>
    public class InfoException : System.Exception
    {
        public InfoException(string message) : base(message)
        {
        }

        /// <summary>
        /// Keeps the cause, so DefaultLogger also prints its inner messages.
        /// </summary>
        public InfoException(string message, Exception e) : base(message, e)
        {
        }
    }
}
