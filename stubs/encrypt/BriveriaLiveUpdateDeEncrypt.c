/*
 * Stand-in for BriveriaLiveUpdateDeEncrypt.dll, built for Windows with mingw-w64 for the program's
 * 32-bit process. Its one export, as MainWindow declares it, writes CYSATO.fbk beside the .raw file
 * it is given, here a plain copy of it, and returns TRUE; FALSE when a file cannot be read or written.
 */
#include <stdio.h>
#include <string.h>
#include <windows.h>

__declspec(dllexport) BOOL __cdecl EncryptBriveriaLiveUpdateFile(const char *FileName)
{
    char Target[MAX_PATH];
    const char *Name = strrchr(FileName, '\\');
    size_t Folder = Name ? (size_t)(Name - FileName + 1) : 0;
    FILE *In, *Out;
    char Buffer[4096];
    size_t n;

    if (Folder + sizeof "CYSATO.fbk" > sizeof Target) return FALSE;
    memcpy(Target, FileName, Folder);
    strcpy(Target + Folder, "CYSATO.fbk");

    In = fopen(FileName, "rb");
    if (In == NULL) return FALSE;
    Out = fopen(Target, "wb");
    if (Out == NULL) { fclose(In); return FALSE; }
    while ((n = fread(Buffer, 1, sizeof Buffer, In)) > 0) fwrite(Buffer, 1, n, Out);
    fclose(In);
    fclose(Out);
    return TRUE;
}
