/*
 * The language choice: Language.LanguageSelect as the program calls it, after the value is written
 * under HKCU\Software\BRIVERIA\CysaTo as the settings window writes it.
 */
using System.Linq;
using System.Reflection;
using MainPage;
using Microsoft.Win32;
using Xunit;

namespace MP272_Mouse_Application_Program.Tests
{
    /// <summary>
    /// These tests write a real value under the current user's registry hive, so they change the
    /// stored language choice on the machine that runs them.
    /// </summary>
    public class LanguageTests
    {
        /// <summary>
        /// Every Language field that a screen in the build reads.
        /// </summary>
        static readonly string[] ScreenFields = { "FontName", "ASUSAPName", "ShowAPP", "EXIT", "NoFunction", "NoLeftKey", "MessagetitText", "MessageText",
            "Text010", "Text027", "Text052", "Text069", "Text070", "Text071", "Text072", "Text073", "Text074", "Text075", "Text076", "Text077",
            "Text078", "Text079", "Text080", "Text081", "Text082", "Text088", "Text089", "Text090", "Text091", "Text099", "Text102", "Text103",
            "Text104", "Text105", "Text107", "Text108", "Text111", "Text112", "Text113", "Text114", "Text115", "Text116", "Text117", "Text118",
            "Text119", "Text120", "Text121", "Text122", "Text123" };

        /// <summary>
        /// A null Stored deletes the value, with no error if it is absent. Any other value is
        /// written as given. LanguageSelect then reads the value and returns the chosen code.
        /// </summary>
        static int Select(string Stored)
        {
            using (RegistryKey Key = Registry.CurrentUser.CreateSubKey(@"Software\BRIVERIA\CysaTo"))
            {
                if (Stored == null)
                    Key.DeleteValue("Language", false);
                else
                    Key.SetValue("Language", Stored);
            }
            return Language.LanguageSelect();
        }

        [Fact]
        public void FrenchIsChosenByItsStoredCode()
        {
            // Stored values are a double quote followed by the code, such as "1036 with the
            // leading quote, the same form the program writes back.
            Assert.Equal(1036, Select('"' + "1036"));
            Assert.Equal(1036, Language.Lan);
            Assert.Equal("Quitter", Language.EXIT);
            Assert.Equal("Annuler", Language.Text010);
        }

        [Fact]
        public void CodesFoldOntoTheOfferedLanguages()
        {
            // Codes without their own text fold onto one that has it: 1046 gives 2070, 2058 gives
            // 3082, and an empty string gives 1033.
            Assert.Equal(2070, Select('"' + "1046"));
            Assert.Equal("Sair", Language.EXIT);
            Assert.Equal(2070, Select('"' + "2070"));
            Assert.Equal("Sair", Language.EXIT);
            Assert.Equal(3082, Select('"' + "2058"));
            Assert.Equal("Salir", Language.EXIT);
            Assert.Equal(1033, Select(""));
            Assert.Equal("Exit", Language.EXIT);
        }

        [Fact]
        public void AnAbsentValueIsStoredAsEnglish()
        {
            // With no value stored, English is chosen and the value is written back in the stored
            // form.
            Assert.Equal(1033, Select(null));
            Assert.Equal("Exit", Language.EXIT);
            using (RegistryKey Key = Registry.CurrentUser.OpenSubKey(@"Software\BRIVERIA\CysaTo"))
            {
                Assert.Equal("\"1033", Key.GetValue("Language"));
            }
        }

        [Fact]
        public void EachOfferedLanguageFillsEveryFieldTheScreensRead()
        {
            // All twelve offered codes map to themselves.
            foreach (int Code in new[] { 1033, 1028, 2052, 1036, 1041, 1031, 1040, 1042, 2070, 1049, 3082, 1055 })
            {
                Assert.Equal(Code, Select('"' + Code.ToString()));
                // Reads each named static non-public field by reflection and collects those still
                // null, so the failure message names the code and the empty fields.
                string[] Empty = ScreenFields.Where(Name => typeof(Language).GetField(Name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null) == null).ToArray();
                Assert.True(Empty.Length == 0, Code + ": " + string.Join(", ", Empty));
            }
        }
    }
}
