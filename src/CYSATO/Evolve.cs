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
            string[] tmepFirstFwVer = strWebVersion.Split(new Char[] { '.' });
            string[] tmepSecondFwVer = m_strEvolveVersion.Split(new Char[] { '.' });

            // The first differing number decides, a missing one counting as 0: web "2.0.3"
            // against installed "1.9.4" gives 2 > 1, so true.
            for (int i = 0; i < Math.Max(tmepFirstFwVer.Length, tmepSecondFwVer.Length); i++)
            {
                int intWebVersion = i < tmepFirstFwVer.Length ? Convert.ToInt32(tmepFirstFwVer[i]) : 0;
                int intEvolveVersion = i < tmepSecondFwVer.Length ? Convert.ToInt32(tmepSecondFwVer[i]) : 0;
                if (intWebVersion != intEvolveVersion)
                    return intWebVersion > intEvolveVersion;
            }
            return false;
        }
    }
}
