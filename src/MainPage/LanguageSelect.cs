/*
 * The second part of Language. LanguageSelect reads the language code that the settings window
 * stores under HKCU\Software\BRIVERIA\CysaTo, folds it onto the twelve languages that window
 * offers and fills, in that language, the texts that the screens read.
 */
using Microsoft.Win32;

namespace MainPage
{
  internal partial class Language
  {
    /// <summary>
    /// Reads the stored code on every call; the value is a double quote followed by the code, and
    /// an empty value means 1033. An absent value is first stored as 1033, since the settings
    /// window reads it without a null check. The folded code goes into Lan and is returned.
    /// </summary>
    internal static int LanguageSelect()
    {
      Regkey = Registry.CurrentUser.CreateSubKey(@"Software\BRIVERIA\CysaTo");
      if (Regkey.GetValue("Language") == null)
      {
        Regkey.SetValue("Language", '"' + "1033");
      }
      string Stored = Regkey.GetValue("Language").ToString();
      Regkey.Close();
      Regkey = null;

      int Code;
      if (!int.TryParse(Stored.Replace('"', ' ').Trim(), out Code))
      {
        Code = 1033;
      }

      // The same folding as the settings window's Window_Loaded: a code it does not list is
      // English.
      switch (Code)
      {
        case 1028: case 3076: case 4100:
          Lan = 1028; break;
        case 1031: case 2055: case 3079: case 4103: case 5127:
          Lan = 1031; break;
        case 1036: case 2060: case 3084: case 4108: case 5132:
          Lan = 1036; break;
        case 1040: case 2064:
          Lan = 1040; break;
        case 1042: case 1066:
          Lan = 1042; break;
        case 1046: case 2070:
          Lan = 2070; break;
        case 1034: case 2058: case 3082: case 4106: case 5130: case 6154: case 7178: case 8202: case 9226: case 10250:
        case 11274: case 12298: case 13322: case 14346: case 15370: case 16394: case 17418: case 18442: case 19466: case 20490:
          Lan = 3082; break;
        case 1041: case 1049: case 1055: case 2052:
          Lan = Code; break;
        default:
          Lan = 1033; break;
      }

      // Each language's own name, the same in every language.
      Text111 = "English";
      Text112 = "Français";
      Text113 = "Deutsch";
      Text114 = "Italiano";
      Text115 = "Español";
      Text116 = "Português";
      Text117 = "Русский";
      Text118 = "繁體中文";
      Text119 = "简体中文";
      Text120 = "日本語";
      Text121 = "한국어";
      Text123 = "Türkçe";
      ASUSAPName = "ELVAVEL Armoury";

      switch (Lan)
      {
        default:
          English(); break;
      }

      // The message slots that the pop-ups read start with the plain title and no text.
      MessagetitText = Text052;
      MessageText = "";
      return Lan;
    }

    private static void English()
    {
      FontName = "Segoe UI";
      ShowAPP = "Show";
      EXIT = "Exit";
      NoFunction = "This button has no function.";
      NoLeftKey = "One button must keep the left click.";
      Text010 = "Cancel";
      Text027 = "Launch at startup";
      Text052 = "Notice";
      Text069 = "Settings";
      Text070 = "Firmware version";
      Text071 = "Software version";
      Text072 = "Check for updates";
      Text073 = "Close";
      Text074 = "No manual is available for this mouse.";
      Text075 = "The manual could not be opened.";
      Text076 = "Unsaved settings";
      Text077 = "Your software and firmware are up to date.";
      Text078 = "A new version is available. Download and install it now?";
      Text079 = "Update";
      Text080 = "Later";
      Text081 = "Cannot reach the update server. Try again?";
      Text082 = "The update was cancelled.";
      Text088 = "Checking for updates";
      Text089 = "Please wait...";
      Text090 = "Retry";
      Text091 = "Downloading";
      Text099 = "OK";
      Text102 = "No mouse found. Please connect a mouse.";
      Text103 = "Connection failed";
      Text104 = "Update";
      Text105 = "Downloading the update, please wait...";
      Text107 = "A new firmware is available. Update it now?";
      Text108 = "The mouse firmware must be updated. The firmware update tool starts now.";
      Text122 = "Some settings are not saved. Click OK to stay and save them.";
    }
  }
}
