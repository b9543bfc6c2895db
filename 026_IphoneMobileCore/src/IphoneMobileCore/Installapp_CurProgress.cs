/*
 * A mutable record of install progress that holds the last error number and message plus the total
 * and current amounts. Producers such as ApplicationEventArgs write the public fields directly,
 * while the properties give read-only access.
 */
using Tools;
using CoreFoundation;

using IphoneMobileCore.Event;

namespace IphoneMobileCore
{
    public class Installapp_CurProgress
    {
        public int m_LastErrNumber=0;
        public int LastErrNumber
        {
            get { return m_LastErrNumber; }
        }
        public string m_LastErrMsg = "";
        public string LastErrMsg
        {
            get { return m_LastErrMsg; }
        }
        public double m_Total=0;
        public double Total
        {
            get { return m_Total; }
        }
        public double m_Cur=0;
        public double Cur
        {
            get { return m_Cur; }
        }
    }

}
