/*
 * Stand-in for zalroto-display-dll.dll, the product's virtual-display driver library (bound by
 * ZalrotoDisplayApi in 003_ZalrotoCommon/src/Interop/ZalrotoDisplayApi.cs). AdpInitialize creates
 * one adapter with 4 virtual monitors and its interface path; the monitors are plugged in and out
 * per index, and only a plugged monitor has a GDI device name (\\.\DISPLAY2 .. \\.\DISPLAY5, after
 * the physical \\.\DISPLAY1). There are no legacy devices and no physical secondaries here, so
 * DevLegacyCleanup and the detach/re-attach of secondaries change nothing.
 */
#include <stdint.h>
#include <stdio.h>
#include <string.h>

#define MONITOR_COUNT 4

static const int _modes[][2] =
{
    { 1280, 720 }, { 1280, 800 }, { 1366, 768 }, { 1440, 900 }, { 1600, 900 }, { 1680, 1050 },
    { 1920, 1080 }, { 1920, 1200 }, { 2560, 1080 }, { 2560, 1440 }, { 2560, 1600 }, { 3440, 1440 },
    { 3840, 2160 },
};

static char _itfPath[256];
static int _connected[MONITOR_COUNT];

static void to_ascii(const uint16_t *s, char *out, size_t size)
{
    size_t n = 0;
    for (; s && *s && n + 1 < size; s++)
        out[n++] = *s < 0x80 ? (char)*s : '?';
    out[n] = 0;
}

static int copy_out(const char *s, uint16_t *buffer, int sizeInWords)
{
    int n = (int)strlen(s);
    if (n >= sizeInWords)
        return 0;
    for (int i = 0; i <= n; i++)
        buffer[i] = (uint8_t)s[i];
    return 1;
}

/* The interface path AdpInitialize made, and a monitor index in range where one is given. */
static int is_ours(const uint16_t *devicePath, int vdIndex)
{
    char path[256];
    to_ascii(devicePath, path, sizeof path);
    return _itfPath[0] && strcmp(path, _itfPath) == 0 && vdIndex >= 0 && vdIndex < MONITOR_COUNT;
}

void DevLegacyCleanup(void)
{
}

uint8_t AdpInitialize(const uint16_t *hardwareId)
{
    char id[128];
    to_ascii(hardwareId, id, sizeof id);
    if (!id[0])
        strcpy(id, "ROOT\\ZALROTO_VDA");
    for (char *c = id; *c; c++)
        if (*c == '\\')
            *c = '#';
    snprintf(_itfPath, sizeof _itfPath, "\\\\?\\%s#0000#{6a2f6f3e-0c1b-4c57-9d7e-5b1f0e7a2d44}", id);
    memset(_connected, 0, sizeof _connected);
    return 1;
}

uint8_t GetVdaItfInstancePath(uint16_t *bufferOut, int sizeInWords)
{
    return _itfPath[0] && copy_out(_itfPath, bufferOut, sizeInWords);
}

int VdaGetResolutions(const uint16_t *devicePath, int *widthHeightPairs, int maxCount)
{
    int count = sizeof _modes / sizeof _modes[0];
    if (!is_ours(devicePath, 0))
        return -1;
    if (count > maxCount)
        count = maxCount;
    memcpy(widthHeightPairs, _modes, count * sizeof _modes[0]);
    return count;
}

uint8_t VdaReset(const uint16_t *devicePath)
{
    if (!is_ours(devicePath, 0))
        return 0;
    memset(_connected, 0, sizeof _connected);
    return 1;
}

uint8_t VdaConnectMonitor(const uint16_t *devicePath, int vdIndex)
{
    if (!is_ours(devicePath, vdIndex))
        return 0;
    _connected[vdIndex] = 1;
    return 1;
}

uint8_t VdaDisconnectMonitor(const uint16_t *devicePath, int vdIndex)
{
    if (!is_ours(devicePath, vdIndex))
        return 0;
    _connected[vdIndex] = 0;
    return 1;
}

uint8_t GdiGetDevName(const uint16_t *devicePath, int vdIndex, uint16_t *bufferOut, int sizeInWords)
{
    char name[32];
    if (!is_ours(devicePath, vdIndex) || !_connected[vdIndex])
        return 0;
    snprintf(name, sizeof name, "\\\\.\\DISPLAY%d", vdIndex + 2);
    return copy_out(name, bufferOut, sizeInWords);
}

void GdiDetachSecondaries(uint8_t detachOne)
{
    (void)detachOne;
}

void GdiReAttachSecondaries(void)
{
}
