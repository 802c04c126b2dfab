/*
 * Keeps one shared installed version string, "0" until set, and reports an update when the web
 * version's last dot-separated number exceeds the installed one's.
 */
using System;

namespace CYSATO
{
    public class Evolve
    {
        private static Evolve m_instance;
        public static Evolve getInstance()
        {
            if (m_instance == null)
                m_instance = new Evolve();
            return m_instance;
        }

        private string m_strEvolveVersion = "0";

        public Evolve()
        {
            // Any new Evolve replaces the shared instance that getInstance returns.
            m_instance = this;
        }

        public void SetEvolveVersion(string strVersion)
        {
            m_strEvolveVersion = strVersion;
        }

        public bool CheckLiveUpdate(string strWebVersion)
        {
            string[] tmepFirstFwVer = strWebVersion.Split(new Char[] { '.' });
            // Only the last segment counts: web "2.0.3" against installed "1.9.4" gives 3 < 4, so
            // false.
            int intWebVersion = Convert.ToInt32(tmepFirstFwVer[tmepFirstFwVer.Length-1]);

            string[] tmepSecondFwVer = m_strEvolveVersion.Split(new Char[] { '.' });
            int intEvolveVersion = Convert.ToInt32(tmepSecondFwVer[tmepSecondFwVer.Length - 1]);
   
            if (intWebVersion > intEvolveVersion)
                return true;
            else
                return false;
        }
    }
}
