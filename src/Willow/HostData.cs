/*
 * Read-only copy of one host row's IP and Name, trimmed when constructed; later edits to the row
 * do not reach it.
 */
using System.Data;

namespace QualeTor
{
    internal class HostData
    {
        public HostData(DataRow dr)
        {
            m_IP = dr["IP"].ToString().Trim();
            m_Host = dr["Name"].ToString().Trim();
        }

        public string IP
        {
            get { return m_IP; }
        }

        /// <summary>
        /// 空格分隔的域名
        /// </summary>
        public string Host
        {
            get { return m_Host; }
        }

        private string m_IP;
        private string m_Host;
    }
}
