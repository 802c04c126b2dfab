/*
 * Translates a UI string by looking it up in a per-language INI file kept in a MultiLang folder
 * beside the executing assembly. getInstance hands out a single shared instance. getLanguageString
 * picks the file and section from a Windows language identifier and uses the original text as both
 * the key and the fallback. Identifiers it does not recognise fall back to the English file, so
 * callers always get a string back.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using System.Reflection;

using System.Windows.Controls;
using System.Windows.Forms;

namespace CYSATO
{
    public class MultiLang
    {

        int m_iLanguage;
        private static MultiLang m_instance = null;

        [DllImport("kernel32.dll",CharSet = CharSet.Unicode)]
        private static extern int WritePrivateProfileString(string section, string key, string val, string filePath);

        [DllImport("kernel32.dll",CharSet = CharSet.Unicode)]
        private static extern int GetPrivateProfileString(string section, string key, string def, System.Text.StringBuilder retVal, int size, string filePath);


        /// <summary>
        /// Lazily creates the instance on the first call and returns that same object on every
        /// later call.
        /// </summary>
        public static MultiLang getInstance()
        {
            if(m_instance == null)
            {
                m_instance = new MultiLang();
            }
            return m_instance;
        }


        public string getLanguageString(int iLanguage, string strOriginalString)
        {
            // Uses the folder of the assembly that holds this class, so the INI files are found
            // relative to the program's install folder and not the current working directory.
            string executeFolder = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

            // Values longer than 511 characters are cut short, because GetPrivateProfileString
            // writes at most size minus one characters plus a terminating null.
            System.Text.StringBuilder temp = new System.Text.StringBuilder(512);

            // Each case reads the key strOriginalString from the section named after the language,
            // in the file of the same name. For example, 0x40C with "Save" reads [French] Save=
            // from MultiLang\French.ini. If the file or the key is missing, the default argument
            // copies "Save" back.
            switch(iLanguage)
            {
                case 0x409: //English
                    GetPrivateProfileString("English",strOriginalString, strOriginalString, temp, 512, (executeFolder + "\\MultiLang\\English.ini"));
                    break;
                case 0x404: //Traditional Chinese
                    GetPrivateProfileString("Traditional Chinese", strOriginalString, strOriginalString, temp, 512, (executeFolder + "\\MultiLang\\Traditional Chinese.ini"));
                    break;
                case 0x40C: //French
                    GetPrivateProfileString("French", strOriginalString, strOriginalString, temp, 512, (executeFolder + "\\MultiLang\\French.ini"));
                    break;
                case 0x411: //Japanese
                    GetPrivateProfileString("Japanese", strOriginalString, strOriginalString, temp, 512, (executeFolder + "\\MultiLang\\Japanese.ini"));
                    break;
                case 0x407: //German
                    GetPrivateProfileString("German", strOriginalString, strOriginalString, temp, 512, (executeFolder + "\\MultiLang\\German.ini"));
                    break;
                case 0x410: //Italian
                    GetPrivateProfileString("Italian", strOriginalString, strOriginalString, temp, 512, (executeFolder + "\\MultiLang\\Italian.ini"));
                    break;
                case 0x412: //Korean
                    GetPrivateProfileString("Korean", strOriginalString, strOriginalString, temp, 512, (executeFolder + "\\MultiLang\\Korean.ini"));
                    break;
                case 0x416: //Portuguese
                    GetPrivateProfileString("Portuguese", strOriginalString, strOriginalString, temp, 512, (executeFolder + "\\MultiLang\\Portuguese.ini"));
                    break;
                case 0x419:  // Russian
                    GetPrivateProfileString("Russian", strOriginalString, strOriginalString, temp, 512, (executeFolder + "\\MultiLang\\Russian.ini"));
                    break;
                case 0x804: //Simplified Chinese
                    GetPrivateProfileString("Simplified Chinese", strOriginalString, strOriginalString, temp, 512, (executeFolder + "\\MultiLang\\Simplified Chinese.ini"));
                    break;
                case 0xC0A: //Spanish
                    GetPrivateProfileString("Spanish", strOriginalString, strOriginalString, temp, 512, (executeFolder + "\\MultiLang\\Spanish.ini"));
                    break;
                case 0x41F: //Turkish
                    GetPrivateProfileString("Turkish", strOriginalString, strOriginalString, temp, 512, (executeFolder + "\\MultiLang\\Turkish.ini"));
                    break;
                // Any identifier not listed here reads the English file, exactly as 0x409 does.
                default:
                    GetPrivateProfileString("English", strOriginalString, strOriginalString, temp, 512, (executeFolder + "\\MultiLang\\English.ini"));
                    break;
            }
            // Because the default is the original text, an empty result comes only from a key that
            // is present with an empty value, or from an empty original string. Both cases return
            // the original unchanged instead of a blank label.
            if(temp.ToString().Equals(""))
            {
                return strOriginalString;
            }
            else
            {
                return temp.ToString();
            }            
        }
    }
}
