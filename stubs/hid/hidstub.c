/*
 * Stand-in for the mouse: answers, on Linux under Mono, the setupapi.dll, hid.dll and kernel32.dll
 * calls that NativeMethods declares, for a list of HID interfaces that a test describes through
 * HidStub_Reset and HidStub_AddDevice. Each interface keeps the last feature report it was sent
 * (HidStub_Sent reads it back); HidD_GetFeature answers from that state, and after the firmware
 * query 0x0C, 0xC4, 0x08 it answers 176 in byte 0 and the interface's firmware number in byte 3.
 * Handles are the interface's index plus one. Build: gcc -shared -fPIC -o libhidstub.so hidstub.c
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef int BOOL;
typedef unsigned char BOOLEAN;

#define MAX_DEVICES 32
#define MAX_REPORT 256

typedef struct {
    char path[260];
    unsigned short vid, pid, version, featureLength;
    char product[64], manufacturer[64];
    int firmware;
    unsigned char sent[MAX_REPORT];
    int sentLength;
} Device;

static Device devices[MAX_DEVICES];
static int deviceCount;

typedef struct { uint32_t cbSize; unsigned char guid[16]; uint32_t flags; uintptr_t reserved; } SP_DEVICE_INTERFACE_DATA;
typedef struct { uint32_t cbSize; char DevicePath[1]; } SP_DEVICE_INTERFACE_DETAIL_DATA_A;
typedef struct { uint32_t Size; unsigned short VendorID, ProductID, VersionNumber; } HIDD_ATTRIBUTES;
typedef struct { unsigned short Usage, UsagePage, InputReportByteLength, OutputReportByteLength, FeatureReportByteLength, Rest[27]; } HIDP_CAPS;

void HidStub_Reset(void)
{
    memset(devices, 0, sizeof devices);
    deviceCount = 0;
}

void HidStub_AddDevice(const char *path, int vid, int pid, int version, int featureLength,
                       const char *product, const char *manufacturer, int firmware)
{
    Device *d;
    if (deviceCount == MAX_DEVICES) return;
    d = &devices[deviceCount++];
    strncpy(d->path, path, sizeof d->path - 1);
    d->vid = vid; d->pid = pid; d->version = version; d->featureLength = featureLength;
    strncpy(d->product, product, sizeof d->product - 1);
    strncpy(d->manufacturer, manufacturer, sizeof d->manufacturer - 1);
    d->firmware = firmware;
}

int HidStub_Sent(const char *path, unsigned char *buffer, int length)
{
    int i;
    for (i = 0; i < deviceCount; i++)
        if (strcasecmp(devices[i].path, path) == 0) {
            int n = devices[i].sentLength < length ? devices[i].sentLength : length;
            memcpy(buffer, devices[i].sent, n);
            return n;
        }
    return -1;
}

static Device *FromHandle(intptr_t handle)
{
    return handle >= 1 && handle <= deviceCount ? &devices[handle - 1] : NULL;
}

/* setupapi.dll */

void *SetupDiGetClassDevsA(const void *classGuid, const char *enumerator, void *parent, uint32_t flags)
{
    return devices;
}

BOOL SetupDiEnumDeviceInterfaces(void *set, void *info, const void *classGuid, uint32_t index, SP_DEVICE_INTERFACE_DATA *data)
{
    if (data->cbSize != sizeof(SP_DEVICE_INTERFACE_DATA) || index >= (uint32_t)deviceCount) return 0;
    memcpy(data->guid, classGuid, 16);
    data->flags = 1;
    data->reserved = index + 1;
    return 1;
}

BOOL SetupDiGetDeviceInterfaceDetailA(void *set, SP_DEVICE_INTERFACE_DATA *data, SP_DEVICE_INTERFACE_DETAIL_DATA_A *detail,
                                      uint32_t detailSize, uint32_t *required, void *info)
{
    Device *d = FromHandle(data->reserved);
    uint32_t need;
    if (d == NULL) return 0;
    need = sizeof(uint32_t) + strlen(d->path) + 1;
    if (required) *required = need;
    if (detail == NULL || detailSize < need || detail->cbSize != (sizeof(void *) == 8 ? 8 : 5)) return 0;
    strcpy(detail->DevicePath, d->path);
    return 1;
}

BOOL SetupDiDestroyDeviceInfoList(void *set)
{
    return 1;
}

/* kernel32.dll */

intptr_t CreateFileA(const char *name, uint32_t access, uint32_t share, void *security, uint32_t disposition,
                     uint32_t flags, void *templateFile)
{
    int i;
    for (i = 0; i < deviceCount; i++)
        if (strcasecmp(devices[i].path, name) == 0) return i + 1;
    return -1;
}

BOOL CloseHandle(intptr_t handle)
{
    return FromHandle(handle) != NULL;
}

/* hid.dll */

BOOLEAN HidD_GetAttributes(intptr_t handle, HIDD_ATTRIBUTES *attributes)
{
    Device *d = FromHandle(handle);
    if (d == NULL) return 0;
    attributes->Size = sizeof(HIDD_ATTRIBUTES);
    attributes->VendorID = d->vid;
    attributes->ProductID = d->pid;
    attributes->VersionNumber = d->version;
    return 1;
}

BOOLEAN HidD_GetPreparsedData(intptr_t handle, intptr_t *preparsed)
{
    if (FromHandle(handle) == NULL) return 0;
    *preparsed = handle;
    return 1;
}

BOOLEAN HidD_FreePreparsedData(intptr_t preparsed)
{
    return FromHandle(preparsed) != NULL;
}

int32_t HidP_GetCaps(intptr_t preparsed, HIDP_CAPS *caps)
{
    Device *d = FromHandle(preparsed);
    if (d == NULL) return (int32_t)0xC0110001; /* HIDP_STATUS_INVALID_PREPARSED_DATA */
    memset(caps, 0, sizeof *caps);
    caps->FeatureReportByteLength = d->featureLength;
    return 0x00110000; /* HIDP_STATUS_SUCCESS */
}

static BOOLEAN WideString(const char *s, unsigned char *buffer, uint32_t length)
{
    uint32_t i;
    memset(buffer, 0, length);
    for (i = 0; s[i] && 2 * i + 1 < length; i++) buffer[2 * i] = (unsigned char)s[i];
    return 1;
}

BOOLEAN HidD_GetProductString(intptr_t handle, unsigned char *buffer, uint32_t length)
{
    Device *d = FromHandle(handle);
    return d != NULL && WideString(d->product, buffer, length);
}

BOOLEAN HidD_GetManufacturerString(intptr_t handle, unsigned char *buffer, uint32_t length)
{
    Device *d = FromHandle(handle);
    return d != NULL && WideString(d->manufacturer, buffer, length);
}

BOOLEAN HidD_SetFeature(intptr_t handle, const unsigned char *buffer, uint32_t length)
{
    Device *d = FromHandle(handle);
    if (d == NULL || length == 0) return 0;
    d->sentLength = length < MAX_REPORT ? (int)length : MAX_REPORT;
    memcpy(d->sent, buffer, d->sentLength);
    return 1;
}

BOOLEAN HidD_GetFeature(intptr_t handle, unsigned char *buffer, uint32_t length)
{
    Device *d = FromHandle(handle);
    if (d == NULL || length == 0) return 0;
    if (d->sentLength >= 3 && d->sent[0] == 0x0C && d->sent[1] == 0xC4 && d->sent[2] == 0x08) {
        memset(buffer, 0, length);
        buffer[0] = 176;
        if (length > 3) buffer[3] = (unsigned char)d->firmware;
    } else {
        memcpy(buffer, d->sent, d->sentLength < (int)length ? d->sentLength : length);
    }
    return 1;
}
