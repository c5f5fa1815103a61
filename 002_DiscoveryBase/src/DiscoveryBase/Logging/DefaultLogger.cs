/*
 * Writes log messages to a vs.log file through a TextWriterTraceListener, marking the session
 * start at construction and the session end at disposal. Each entry is a timestamp line followed
 * by the message text. Every write is flushed at once, so the file stays current if the process
 * stops.
 */
using System;
using System.Diagnostics;
using System.IO;
using IBM.StaticAnalyzer.DiscoveryBase;
using IBM.StaticAnalyzer.DiscoveryBase.Interfaces;

namespace IBM.StaticAnalyzer.DiscoveryBase.Logging
{
    public class DefaultLogger : ILogger
    {
        private static string LOG_NAME = "vs.log";
        private static string START_SESSION = "**********START LOG SESSION";
        private static string END_SESSION = "**********END LOG SESSION**********";

        TextWriterTraceListener m_writer = null;

        /// <summary>
        /// Uses the directory from DotNetUtils.getLogsDir and creates it if it is missing.
        /// </summary>
        public DefaultLogger() : this( getLogsDir() )
        { 
        }

        public DefaultLogger(string logDir)
        {
            if (!Directory.Exists(logDir))
            {
                Directory.CreateDirectory(logDir);
            }
            // The listener opens the file here, so a failure makes the constructor throw;
            // LogManager catches that exception.
            string logFile = Path.Combine(logDir, getLogName());
            m_writer = new TextWriterTraceListener(logFile);
            writeStartSession();
        }

        public void Dispose()
        {
            if (null != m_writer)
            {
                m_writer.WriteLine(string.Empty);
                m_writer.WriteLine( END_SESSION );
                m_writer.Flush();
                m_writer.Dispose();
            }
        }

        void ILogger.log(Message message)
        {
            m_writer.WriteLine("\n"+ getTimeStamp());
            // The two-argument WriteLine treats Type as a category, so the line reads like "ERROR:
            // text".
            m_writer.WriteLine(message.MessageText, message.Type);
            m_writer.Flush();
        }

        void ILogger.log(Message message, System.Exception e)
        {
            m_writer.WriteLine( "\n" + getTimeStamp());
            m_writer.WriteLine( message.MessageText + " " + e.Message, message.Type);
            // Walks the inner-exception chain so that each nested message gets its own line after
            // the outer one.
            while (e.InnerException != null)
            {
                e = e.InnerException;
                m_writer.WriteLine(e.Message);
            }
            m_writer.Flush();
        }

        private static string getLogsDir()
        {
            string logDir = DotNetUtils.getLogsDir();
            if (!Directory.Exists(logDir))
            {
                Directory.CreateDirectory(logDir);
            }
            return logDir;
        }

        private string getLogName()
        {
            return LOG_NAME;
        }

        private string getTimeStamp()
        {
            return DateTime.Now.ToString();
        }

        private void writeStartSession()
        {
            m_writer.WriteLine(getTimeStamp(), START_SESSION);
            m_writer.Flush();
        }
    }
}
