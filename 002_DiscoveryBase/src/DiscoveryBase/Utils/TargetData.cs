/*
 * A named bag of string properties that a reader fills and returns as one discovered target. The
 * name can be changed later, and the dictionary is exposed directly rather than replaced.
 */
using System.Collections.Generic;

namespace IBM.StaticAnalyzer.DiscoveryBase
{
    public class TargetData
    {        
        public TargetData()
            :this(string.Empty)
        {           
        }
        
        public TargetData(string name)
        {
            m_name = name;
            m_properties = new Dictionary<string, string>();
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public Dictionary<string, string> Properties
        {
            get { return m_properties; }
        }

        public void addProperty(string key, string value)
        {
            // Dictionary.Add throws ArgumentException on a key already present, so each key can be
            // added once.
            m_properties.Add(key, value);
        }

        private string m_name;
        private Dictionary<string, string> m_properties;
    }
}
