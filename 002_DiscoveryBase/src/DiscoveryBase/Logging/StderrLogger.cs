/*
 * Writes to standard error as "TYPE: text". Plain messages pass only when their type is ERROR or
 * WARNING, while the exception overload prints any type with the outer exception message on the
 * next line. Dispose does nothing, since the logger holds no resource.
 */
using System;
using IBM.StaticAnalyzer.DiscoveryBase.Interfaces;

namespace IBM.StaticAnalyzer.DiscoveryBase.Logging
{
    public class StderrLogger : ILogger
    {
        public void Dispose()
        {
        }

        public void log(Message message)
        {
            if (message.Type.Equals(MessageType.ERROR) || message.Type.Equals(MessageType.WARNING))
                Console.Error.WriteLine(message.Type + ": " + message.MessageText);
        }

        public void log(Message message, System.Exception e)
        {
            Console.Error.WriteLine(message.Type + ": " + message.MessageText + "\n" + e.Message);
        }
    }
}
