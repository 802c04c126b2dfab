/*
 * Declares one shared store of display strings and string tables as static fields, plus one
 * integer and one registry key handle. Microsoft.Win32 is imported only for the RegistryKey type.
 * Nothing here assigns a value, so every string and array reads as null, and the integer reads as
 * 0, until some other code writes them. Because every field is static and internal, all classes in
 * the assembly read and write the same single copy, and a new value is seen by every later reader
 * at once. Text must be set before screens read it, because a control that already copied a string
 * keeps that copy when the field changes.
 */
using Microsoft.Win32;

namespace MainPage
{
  internal partial class Language
  {
    /// <summary>
    /// Private, so only members of Language can reach it, and it stays null until assigned. A
    /// RegistryKey holds an operating-system handle that stays open until it is closed or disposed,
    /// so any code that stores an opened key here is responsible for closing it.
    /// </summary>
    private static RegistryKey Regkey;
    /// <summary>
    /// Numbered menu texts run from MainMenuItem1 to MainMenuItem47 with no gaps. The number is
    /// only a position in this list, and nothing here ties a number to a particular menu entry, so
    /// check every reader before renumbering a field or reusing one.
    /// </summary>
    internal static string MainMenuItem1;
    internal static string MainMenuItem2;
    internal static string MainMenuItem3;
    internal static string MainMenuItem4;
    internal static string MainMenuItem5;
    internal static string MainMenuItem6;
    internal static string MainMenuItem7;
    internal static string MainMenuItem8;
    internal static string MainMenuItem9;
    internal static string MainMenuItem10;
    internal static string MainMenuItem11;
    internal static string MainMenuItem12;
    internal static string MainMenuItem13;
    internal static string MainMenuItem14;
    internal static string MainMenuItem15;
    internal static string MainMenuItem16;
    internal static string MainMenuItem17;
    internal static string MainMenuItem18;
    internal static string MainMenuItem19;
    internal static string MainMenuItem20;
    internal static string MainMenuItem21;
    internal static string MainMenuItem22;
    internal static string MainMenuItem23;
    internal static string MainMenuItem24;
    internal static string MainMenuItem25;
    internal static string MainMenuItem26;
    internal static string MainMenuItem27;
    internal static string MainMenuItem28;
    internal static string MainMenuItem29;
    internal static string MainMenuItem30;
    internal static string MainMenuItem31;
    internal static string MainMenuItem32;
    internal static string MainMenuItem33;
    internal static string MainMenuItem34;
    internal static string MainMenuItem35;
    internal static string MainMenuItem36;
    internal static string MainMenuItem37;
    internal static string MainMenuItem38;
    internal static string MainMenuItem39;
    internal static string MainMenuItem40;
    internal static string MainMenuItem41;
    internal static string MainMenuItem42;
    internal static string MainMenuItem43;
    internal static string MainMenuItem44;
    internal static string MainMenuItem45;
    internal static string MainMenuItem46;
    internal static string MainMenuItem47;
    /// <summary>
    /// A second numbered series, S1 to S100. Each field is an independent string with no array
    /// behind it, so code cannot loop over them by index and must name each field directly.
    /// </summary>
    internal static string S1;
    internal static string S2;
    internal static string S3;
    internal static string S4;
    internal static string S5;
    internal static string S6;
    internal static string S7;
    internal static string S8;
    internal static string S9;
    internal static string S10;
    internal static string S11;
    internal static string S12;
    internal static string S13;
    internal static string S14;
    internal static string S15;
    internal static string S16;
    internal static string S17;
    internal static string S18;
    internal static string S19;
    internal static string S20;
    internal static string S21;
    internal static string S22;
    internal static string S23;
    internal static string S24;
    internal static string S25;
    internal static string S26;
    internal static string S27;
    internal static string S28;
    internal static string S29;
    internal static string S30;
    internal static string S31;
    internal static string S32;
    /// <summary>
    /// The series jumps from S32 to S34, and no field named S33 exists. Code that builds these
    /// names by counting, such as a reflection lookup by formatted name, finds no field for 33 and
    /// must skip it.
    /// </summary>
    internal static string S34;
    internal static string S35;
    internal static string S36;
    internal static string S37;
    internal static string S38;
    internal static string S39;
    internal static string S40;
    internal static string S41;
    internal static string S42;
    internal static string S43;
    internal static string S44;
    internal static string S45;
    internal static string S46;
    internal static string S47;
    internal static string S48;
    internal static string S49;
    internal static string S50;
    internal static string S51;
    internal static string S52;
    internal static string S53;
    internal static string S54;
    internal static string S55;
    internal static string S56;
    internal static string S57;
    internal static string S58;
    internal static string S59;
    internal static string S60;
    internal static string S61;
    internal static string S62;
    internal static string S63;
    internal static string S64;
    internal static string S65;
    internal static string S66;
    internal static string S67;
    internal static string S68;
    internal static string S69;
    internal static string S70;
    internal static string S71;
    internal static string S72;
    internal static string S73;
    internal static string S74;
    internal static string S75;
    internal static string S76;
    internal static string S77;
    internal static string S78;
    internal static string S79;
    internal static string S80;
    internal static string S81;
    internal static string S82;
    internal static string S83;
    internal static string S84;
    internal static string S85;
    internal static string S86;
    internal static string S87;
    internal static string S88;
    internal static string S89;
    internal static string S90;
    internal static string S91;
    internal static string S92;
    internal static string S93;
    internal static string S94;
    internal static string S95;
    internal static string S96;
    internal static string S97;
    internal static string S98;
    internal static string S99;
    internal static string S100;
    /// <summary>
    /// Lan is the only integer field. As a static int it starts at 0, so every reader sees 0 until
    /// something assigns it, and 0 must therefore be a valid setting. Nothing here notifies open
    /// screens when it changes, so texts already on screen stay as they were until the code that
    /// shows them reads the fields again.
    /// </summary>
    internal static int Lan;
    /// <summary>
    /// Holds a font name as a plain string rather than a font object. Building a font from it, and
    /// handling a null or unknown name, is left to the code that reads it.
    /// </summary>
    internal static string FontName;
    internal static string ASUSAPName;
    internal static string ButtonName;
    /// <summary>
    /// Key-function labels run from 1 to 49. An underscore suffix, as in KeyFunction1_1 and
    /// KeyFunction1_2, marks an extra string declared right after its base entry, so adding another
    /// suffixed entry never shifts a base number. Only 1, 2, 5 and 12 have suffixed entries.
    /// </summary>
    internal static string KeyFunction1;
    internal static string KeyFunction1_1;
    internal static string KeyFunction1_2;
    internal static string KeyFunction2;
    internal static string KeyFunction2_1;
    internal static string KeyFunction2_2;
    internal static string KeyFunction2_3;
    internal static string KeyFunction2_4;
    internal static string KeyFunction2_5;
    internal static string KeyFunction3;
    internal static string KeyFunction4;
    internal static string KeyFunction5;
    internal static string KeyFunction5_1;
    internal static string KeyFunction6;
    internal static string KeyFunction7;
    internal static string KeyFunction8;
    internal static string KeyFunction9;
    internal static string KeyFunction10;
    internal static string KeyFunction11;
    internal static string KeyFunction12;
    internal static string KeyFunction12_1;
    internal static string KeyFunction13;
    internal static string KeyFunction14;
    internal static string KeyFunction15;
    internal static string KeyFunction16;
    internal static string KeyFunction17;
    internal static string KeyFunction18;
    internal static string KeyFunction19;
    internal static string KeyFunction20;
    internal static string KeyFunction21;
    internal static string KeyFunction22;
    internal static string KeyFunction23;
    internal static string KeyFunction24;
    internal static string KeyFunction25;
    internal static string KeyFunction26;
    internal static string KeyFunction27;
    internal static string KeyFunction28;
    internal static string KeyFunction29;
    internal static string KeyFunction30;
    internal static string KeyFunction31;
    internal static string KeyFunction32;
    internal static string KeyFunction33;
    internal static string KeyFunction34;
    internal static string KeyFunction35;
    internal static string KeyFunction36;
    internal static string KeyFunction37;
    internal static string KeyFunction38;
    internal static string KeyFunction39;
    internal static string KeyFunction40;
    internal static string KeyFunction41;
    internal static string KeyFunction42;
    internal static string KeyFunction43;
    internal static string KeyFunction44;
    internal static string KeyFunction45;
    internal static string KeyFunction46;
    internal static string KeyFunction47;
    internal static string KeyFunction48;
    internal static string KeyFunction49;
    /// <summary>
    /// From here on, fields are named for a use rather than numbered. Each one stands alone, so
    /// adding or removing one affects only the code that names it.
    /// </summary>
    internal static string qustionText;
    internal static string AngelText;
    internal static string PollingText;
    internal static string EffectText;
    internal static string SwitchText;
    internal static string SurfaceText;
    internal static string ACCELERATIONText;
    internal static string DLoadStText;
    internal static string ELoadStText;
    /// <summary>
    /// Title and body are separate fields, so each can be assigned on its own. One being set says
    /// nothing about whether the other is.
    /// </summary>
    internal static string MessagetitText;
    internal static string MessageText;
    /// <summary>
    /// Single texts for individual conditions. Like every field here, each is null until written,
    /// so a reader that needs non-null text must check it or run after the assignment.
    /// </summary>
    internal static string NoLeftKey;
    internal static string MacroFull;
    internal static string NoFunction;
    internal static string EXIT;
    internal static string ShowAPP;
    /// <summary>
    /// A third numbered series, Text001 to Text123. The names use three digits padded with zeros,
    /// so they sort in numeric order by name. Formatting a number with the "D3" pattern reproduces
    /// the digit part of a name: 7 gives "007", so 7 maps to Text007, and 123 gives "123".
    /// </summary>
    internal static string Text001;
    internal static string Text002;
    internal static string Text003;
    internal static string Text004;
    internal static string Text005;
    internal static string Text006;
    internal static string Text007;
    internal static string Text008;
    internal static string Text009;
    internal static string Text010;
    internal static string Text011;
    internal static string Text012;
    internal static string Text013;
    internal static string Text014;
    internal static string Text015;
    internal static string Text016;
    internal static string Text017;
    internal static string Text018;
    internal static string Text019;
    internal static string Text020;
    internal static string Text021;
    internal static string Text022;
    internal static string Text023;
    internal static string Text024;
    internal static string Text025;
    internal static string Text026;
    internal static string Text027;
    internal static string Text028;
    internal static string Text029;
    internal static string Text030;
    internal static string Text031;
    internal static string Text032;
    internal static string Text033;
    internal static string Text034;
    internal static string Text035;
    internal static string Text036;
    internal static string Text037;
    internal static string Text038;
    internal static string Text039;
    internal static string Text040;
    internal static string Text041;
    internal static string Text042;
    internal static string Text043;
    internal static string Text044;
    internal static string Text045;
    internal static string Text046;
    internal static string Text047;
    internal static string Text048;
    internal static string Text049;
    internal static string Text050;
    internal static string Text051;
    internal static string Text052;
    internal static string Text053;
    internal static string Text054;
    internal static string Text055;
    internal static string Text056;
    internal static string Text057;
    internal static string Text058;
    internal static string Text059;
    internal static string Text060;
    internal static string Text061;
    internal static string Text062;
    internal static string Text063;
    internal static string Text064;
    internal static string Text065;
    internal static string Text066;
    internal static string Text067;
    internal static string Text068;
    internal static string Text069;
    internal static string Text070;
    internal static string Text071;
    internal static string Text072;
    internal static string Text073;
    internal static string Text074;
    internal static string Text075;
    internal static string Text076;
    internal static string Text077;
    internal static string Text078;
    internal static string Text079;
    internal static string Text080;
    internal static string Text081;
    internal static string Text082;
    internal static string Text083;
    internal static string Text084;
    internal static string Text085;
    internal static string Text086;
    internal static string Text087;
    internal static string Text088;
    internal static string Text089;
    internal static string Text090;
    internal static string Text091;
    internal static string Text092;
    internal static string Text093;
    internal static string Text094;
    internal static string Text095;
    internal static string Text096;
    internal static string Text097;
    internal static string Text098;
    internal static string Text099;
    internal static string Text100;
    internal static string Text101;
    internal static string Text102;
    internal static string Text103;
    internal static string Text104;
    internal static string Text105;
    internal static string Text106;
    internal static string Text107;
    internal static string Text108;
    /// <summary>
    /// Text108 is followed directly by Text110, and no Text109 exists, so a name formed from 109
    /// matches no field.
    /// </summary>
    internal static string Text110;
    internal static string Text111;
    internal static string Text112;
    internal static string Text113;
    internal static string Text114;
    internal static string Text115;
    internal static string Text116;
    internal static string Text117;
    internal static string Text118;
    internal static string Text119;
    internal static string Text120;
    internal static string Text121;
    internal static string Text122;
    internal static string Text123;
    /// <summary>
    /// Arrays of strings, one field per table. Neither the length nor the contents is fixed here,
    /// and each field is null until an array is assigned. Indexing one before then throws
    /// NullReferenceException, and an index past the assigned length throws
    /// IndexOutOfRangeException. Assigning a new array replaces the table for all later readers.
    /// Changing an element changes it in place for every holder of that same array object.
    /// </summary>
    internal static string[] B04;
    /// <summary>
    /// The suffixes count in hexadecimal, so B09 is followed by B0A and B0F by B10. Code that forms
    /// these names from a number needs a two-digit uppercase hex format: "X2" turns 10 into "0A"
    /// and 164 into "A4".
    /// </summary>
    internal static string[] B05;
    internal static string[] B06;
    internal static string[] B07;
    internal static string[] B08;
    internal static string[] B09;
    internal static string[] B0A;
    internal static string[] B0B;
    internal static string[] B0C;
    internal static string[] B0D;
    internal static string[] B0E;
    internal static string[] B0F;
    internal static string[] B10;
    internal static string[] B11;
    internal static string[] B12;
    internal static string[] B13;
    internal static string[] B14;
    internal static string[] B15;
    internal static string[] B16;
    internal static string[] B17;
    internal static string[] B18;
    internal static string[] B19;
    internal static string[] B1A;
    internal static string[] B1B;
    internal static string[] B1C;
    internal static string[] B1D;
    internal static string[] B1E;
    internal static string[] B1F;
    internal static string[] B20;
    internal static string[] B21;
    internal static string[] B22;
    internal static string[] B23;
    internal static string[] B24;
    internal static string[] B25;
    internal static string[] B26;
    internal static string[] B27;
    internal static string[] B28;
    internal static string[] B29;
    internal static string[] B2A;
    internal static string[] B2B;
    internal static string[] B2C;
    internal static string[] B2D;
    internal static string[] B2E;
    internal static string[] B2F;
    internal static string[] B30;
    internal static string[] B31;
    internal static string[] B32;
    internal static string[] B33;
    internal static string[] B34;
    internal static string[] B35;
    internal static string[] B36;
    internal static string[] B37;
    internal static string[] B38;
    internal static string[] B39;
    internal static string[] B3A;
    internal static string[] B3B;
    internal static string[] B3C;
    internal static string[] B3D;
    internal static string[] B3E;
    internal static string[] B3F;
    internal static string[] B40;
    internal static string[] B41;
    internal static string[] B42;
    internal static string[] B43;
    internal static string[] B44;
    internal static string[] B45;
    internal static string[] B46;
    /// <summary>
    /// B461 is the only four-character name in this run and sits between B46 and B47. It is outside
    /// the two-digit hexadecimal count, so code stepping from 0x46 to 0x47 never produces its name.
    /// </summary>
    internal static string[] B461;
    internal static string[] B47;
    internal static string[] B48;
    internal static string[] B49;
    internal static string[] B4A;
    internal static string[] B4B;
    internal static string[] B4C;
    internal static string[] B4D;
    internal static string[] B4E;
    internal static string[] B4F;
    internal static string[] B50;
    internal static string[] B51;
    internal static string[] B52;
    internal static string[] B53;
    internal static string[] B54;
    internal static string[] B55;
    internal static string[] B56;
    internal static string[] B57;
    internal static string[] B58;
    internal static string[] B59;
    internal static string[] B5A;
    internal static string[] B5B;
    internal static string[] B5C;
    internal static string[] B5D;
    internal static string[] B5E;
    internal static string[] B5F;
    internal static string[] B60;
    internal static string[] B61;
    internal static string[] B62;
    internal static string[] B63;
    internal static string[] B64;
    internal static string[] B65;
    internal static string[] B66;
    internal static string[] B67;
    internal static string[] B68;
    internal static string[] B69;
    internal static string[] B6A;
    internal static string[] B6B;
    internal static string[] B6C;
    internal static string[] B6D;
    internal static string[] B6E;
    internal static string[] B6F;
    internal static string[] B70;
    internal static string[] B71;
    internal static string[] B72;
    internal static string[] B73;
    internal static string[] B74;
    internal static string[] B75;
    internal static string[] B76;
    internal static string[] B77;
    internal static string[] B78;
    internal static string[] B79;
    internal static string[] B7A;
    internal static string[] B7B;
    internal static string[] B7C;
    internal static string[] B7D;
    internal static string[] B7E;
    internal static string[] B7F;
    internal static string[] B80;
    internal static string[] B81;
    internal static string[] B82;
    internal static string[] B83;
    internal static string[] B84;
    internal static string[] B85;
    internal static string[] B86;
    internal static string[] B87;
    internal static string[] B88;
    internal static string[] B89;
    internal static string[] B8A;
    internal static string[] B8B;
    internal static string[] B8C;
    internal static string[] B8D;
    internal static string[] B8E;
    internal static string[] B8F;
    internal static string[] B90;
    internal static string[] B91;
    internal static string[] B92;
    internal static string[] B93;
    internal static string[] B94;
    internal static string[] B95;
    internal static string[] B96;
    internal static string[] B97;
    internal static string[] B98;
    internal static string[] B99;
    internal static string[] B9A;
    internal static string[] B9B;
    internal static string[] B9C;
    internal static string[] B9D;
    internal static string[] B9E;
    internal static string[] B9F;
    internal static string[] BA0;
    /// <summary>
    /// The two-digit run ends at BA4. After it, only the BE and BFF names below are declared.
    /// </summary>
    internal static string[] BA1;
    internal static string[] BA2;
    internal static string[] BA3;
    internal static string[] BA4;
    /// <summary>
    /// A group of eight tables, BE0 to BE7, counted by a single digit after the E.
    /// </summary>
    internal static string[] BE0;
    internal static string[] BE1;
    internal static string[] BE2;
    internal static string[] BE3;
    internal static string[] BE4;
    internal static string[] BE5;
    internal static string[] BE6;
    internal static string[] BE7;
    /// <summary>
    /// Each name in this group is a name from the group above with a 1 appended: BE0 becomes BE01,
    /// and so on through BE7, which becomes BE71. There are eight names here, one for each name in
    /// that group.
    /// </summary>
    internal static string[] BE01;
    internal static string[] BE11;
    internal static string[] BE21;
    internal static string[] BE31;
    internal static string[] BE41;
    internal static string[] BE51;
    internal static string[] BE61;
    internal static string[] BE71;
    /// <summary>
    /// The last two tables share the FF suffix and differ only in the trailing digit, 1 or 2. Like
    /// every array here, they are null until assigned.
    /// </summary>
    internal static string[] BFF1;
    internal static string[] BFF2;
  }
}
