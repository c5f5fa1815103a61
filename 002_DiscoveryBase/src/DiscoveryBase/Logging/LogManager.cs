/*
 * A process-wide singleton that passes each message on to every registered ILogger. The first
 * access to Instance creates it with a DefaultLogger. More loggers join through registerLogger,
 * and shutdown disposes each one.
 */
using System;
using System.Collections.Generic;

namespace IBM.StaticAnalyzer.DiscoveryBase.Logging
{
    public sealed class LogManager
    {
        static volatile LogManager m_instance = null;
        static List<Interfaces.ILogger> m_loggers = null;

        LogManager() {
            m_loggers = new List<Interfaces.ILogger>();
            // A failure to open the default log file is swallowed, leaving the list empty instead
            // of breaking callers that only want to log.
            try
            {
                m_loggers.Add(new DefaultLogger());
            }
            catch (Exception)
            {
                //suppress all exceptions
            }
        }

        public static LogManager Instance
        {
            get
            {
                // Double-checked locking: the volatile field lets the unlocked check skip the lock
                // once the instance exists, and the second check inside the lock stops two threads
                // from both constructing it.
                if (null == m_instance)  {
                    lock (m_lock) {
                        if (null == m_instance)  {
                            m_instance = new LogManager();
                        }
                    }
                }
                return m_instance;
            }
        }

        public void shutdown()
        {
            foreach (Interfaces.ILogger logger in m_loggers)
            {
                logger.Dispose();
            }
        }

        public void registerLogger(Interfaces.ILogger logger)
        {
            m_loggers.Add(logger);
        }

        public void unregisterLogger(Interfaces.ILogger logger)
        {
            m_loggers.Remove(logger);
            // The logger is disposed after removal, so a caller must not reuse it.
            logger.Dispose();
        }

        public void log(Message message)
        {
            foreach (Interfaces.ILogger logger in m_loggers)
            {
                logger.log(message);
            }
        }

        public void log(Message message, Exception e)
        {
            foreach (Interfaces.ILogger logger in m_loggers)
            {
                logger.log(message, e);
            }
        }

        private static object m_lock = new object();
    }
}
