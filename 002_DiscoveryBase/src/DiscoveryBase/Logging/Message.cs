/*
 * Carries one log entry as a type string and its text, both settable after construction; loggers
 * print Type as the category and compare it with MessageType values.
 */
using System;

namespace IBM.StaticAnalyzer.DiscoveryBase.Logging
{
    public class Message
    {
        private string m_type;
        private string m_text;

        public Message(string type, string text)
        {
            m_type = type;
            m_text = text;
        }

        public string Type { get { return m_type; } set { m_type = value; } }
        public string MessageText { get { return m_text; } set { m_text = value; } }
    }
}
