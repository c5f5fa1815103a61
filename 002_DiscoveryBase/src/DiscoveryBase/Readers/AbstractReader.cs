/*
 * Base for readers that collect TargetData records. Subclasses implement read_ and call addData.
 * getData returns the collected list and runs read_ first when that list is still empty.
 */
using System.Collections.Generic;

namespace IBM.StaticAnalyzer.DiscoveryBase
{
    public abstract class AbstractReader : IReader
    {        
        protected AbstractReader()
        {
            m_data = new List<TargetData>();
        }

        abstract protected void read_();

        void IReader.read()
        {
            read_();
        }

        List<TargetData> IReader.getData()
        {
            // A reader whose read_ added nothing runs read_ again on each call.
            if (m_data.Count == 0)
            {
                read_();
            }

            return m_data;
        }

        //Derived classes should add to the data AFTER preforming the read operation
        protected void addData(TargetData data)
        {
            m_data.Add(data);
        }

        private List<TargetData> m_data;
    }
}
