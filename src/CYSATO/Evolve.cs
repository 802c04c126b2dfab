/*
 * Keeps one shared installed version string, "0" until set, and reports an update when the web
 * version is higher, compared number by number from the first.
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
            string[] tempWebVer = strWebVersion.Split(new Char[] { '.' });
            string[] tempEvolveVer = m_strEvolveVersion.Split(new Char[] { '.' });

            // The first differing number decides, a missing one counting as 0: web "2.0.3"
            // against installed "1.9.4" gives 2 > 1, so true.
            for (int i = 0; i < Math.Max(tempWebVer.Length, tempEvolveVer.Length); i++)
            {
                int intWebVersion = i < tempWebVer.Length ? Convert.ToInt32(tempWebVer[i]) : 0;
                int intEvolveVersion = i < tempEvolveVer.Length ? Convert.ToInt32(tempEvolveVer[i]) : 0;
                if (intWebVersion != intEvolveVersion)
                    return intWebVersion > intEvolveVersion;
            }
            return false;
        }
    }
}
