/*
 * Stand-in for the Windows user32.dll functions that the project imports (User32Dll in
 * 003_ZalrotoCommon/src/Interop/User32Dll.cs, and UnavailableResForm in the agent). There is no
 * Windows message queue here: SendMessage answers 0 and ReleaseCapture succeeds. The display
 * functions keep a mode per GDI device name: ChangeDisplaySettingsExW stores it (with CDS_NORESET
 * as pending, else at once; a width and height of 0 with only DM_POSITION detaches the device),
 * a NULL name with a NULL mode applies every pending one, and EnumDisplaySettingsExW with
 * ENUM_CURRENT_SETTINGS reads the mode a device runs in.
 */
#include <stdint.h>
#include <string.h>

#define CDS_NORESET 0x10000000
#define DM_POSITION 0x00000020
#define DM_DISPLAYORIENTATION 0x00000080
#define DM_PELSWIDTH 0x00080000
#define DM_PELSHEIGHT 0x00100000
#define ENUM_CURRENT_SETTINGS -1
#define DISP_CHANGE_SUCCESSFUL 0
#define DISP_CHANGE_FAILED -1
#define MAX_DEVICES 16

/* DEVMODEW with the display members of its first union (220 bytes). */
typedef struct
{
    uint16_t dmDeviceName[32];
    uint16_t dmSpecVersion, dmDriverVersion, dmSize, dmDriverExtra;
    uint32_t dmFields;
    int32_t dmPositionX, dmPositionY;
    uint32_t dmDisplayOrientation, dmDisplayFixedOutput;
    int16_t dmColor, dmDuplex, dmYResolution, dmTTOption, dmCollate;
    uint16_t dmFormName[32];
    uint16_t dmLogPixels;
    uint32_t dmBitsPerPel, dmPelsWidth, dmPelsHeight, dmDisplayFlags, dmDisplayFrequency;
    uint32_t dmICMMethod, dmICMIntent, dmMediaType, dmDitherType, dmReserved1, dmReserved2;
    uint32_t dmPanningWidth, dmPanningHeight;
} DEVMODEW;

typedef struct
{
    uint32_t width, height, orientation;
} Mode;

static struct
{
    uint16_t name[32];
    Mode current, pending;
    int hasPending;
} _devices[MAX_DEVICES];

intptr_t SendMessageW(void *hWnd, int msg, intptr_t wParam, intptr_t lParam)
{
    return 0;
}

intptr_t SendMessageA(void *hWnd, int msg, intptr_t wParam, intptr_t lParam)
{
    return 0;
}

int ReleaseCapture(void)
{
    return 1;
}

/* The slot of a device name, made when create is set and the name is new; -1 when none. */
static int find_device(const uint16_t *name, int create)
{
    int i, n;
    for (n = 0; name[n] && n < 31; n++)
        ;
    for (i = 0; i < MAX_DEVICES && _devices[i].name[0]; i++)
        if (memcmp(_devices[i].name, name, n * 2) == 0 && _devices[i].name[n] == 0)
            return i;
    if (!create || i == MAX_DEVICES)
        return -1;
    memcpy(_devices[i].name, name, n * 2);
    return i;
}

int ChangeDisplaySettingsExW(const uint16_t *deviceName, const DEVMODEW *devMode, void *hwnd, uint32_t flags, void *lParam)
{
    int i;
    Mode mode;

    if (!deviceName)
    {
        for (i = 0; i < MAX_DEVICES; i++)
            if (_devices[i].hasPending)
            {
                _devices[i].current = _devices[i].pending;
                _devices[i].hasPending = 0;
            }
        return DISP_CHANGE_SUCCESSFUL;
    }
    if ((i = find_device(deviceName, 1)) < 0)
        return DISP_CHANGE_FAILED;
    if (!devMode)
    {
        if (_devices[i].hasPending)
            _devices[i].current = _devices[i].pending;
        _devices[i].hasPending = 0;
        return DISP_CHANGE_SUCCESSFUL;
    }

    mode = _devices[i].hasPending ? _devices[i].pending : _devices[i].current;
    if (devMode->dmFields & DM_PELSWIDTH)
        mode.width = devMode->dmPelsWidth;
    if (devMode->dmFields & DM_PELSHEIGHT)
        mode.height = devMode->dmPelsHeight;
    if (devMode->dmFields & DM_DISPLAYORIENTATION)
        mode.orientation = devMode->dmDisplayOrientation;
    if ((devMode->dmFields & DM_POSITION) && devMode->dmPelsWidth == 0 && devMode->dmPelsHeight == 0)
        mode.width = mode.height = 0;

    if (flags & CDS_NORESET)
    {
        _devices[i].pending = mode;
        _devices[i].hasPending = 1;
    }
    else
    {
        _devices[i].current = mode;
        _devices[i].hasPending = 0;
    }
    return DISP_CHANGE_SUCCESSFUL;
}

int EnumDisplaySettingsExW(const uint16_t *deviceName, int modeNum, DEVMODEW *devMode, uint32_t flags)
{
    int i;
    if (!deviceName || modeNum != ENUM_CURRENT_SETTINGS || (i = find_device(deviceName, 0)) < 0 || _devices[i].current.width == 0)
        return 0;
    devMode->dmPelsWidth = _devices[i].current.width;
    devMode->dmPelsHeight = _devices[i].current.height;
    devMode->dmDisplayOrientation = _devices[i].current.orientation;
    devMode->dmFields = DM_PELSWIDTH | DM_PELSHEIGHT | DM_DISPLAYORIENTATION;
    return 1;
}
