/*
 * Stand-in for Windows' CfgMgr32.dll (the Configuration Manager API), for the CM_* functions that
 * CfgMgr32Dll's property wrappers call. It keeps a small device store in memory: the root device
 * (DEVINST 1) and the virtual display adapter ROOT\DISPLAY\0000 (DEVINST 2) of the Display class
 * {4d36e968-e325-11ce-bfc1-08002be10318}, with one device interface. Properties are kept per
 * device, class and interface as (DEVPROPKEY, DEVPROPTYPE, bytes), for the life of the process, and
 * returned with the real buffer-size protocol. Strings are UTF-16.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef uint32_t CONFIGRET;
typedef struct { uint8_t fmtid[16]; uint32_t pid; } DEVPROPKEY;

#define CR_SUCCESS 0x00
#define CR_INVALID_POINTER 0x03
#define CR_INVALID_DEVNODE 0x05
#define CR_NO_SUCH_DEVNODE 0x0D
#define CR_BUFFER_SMALL 0x1A
#define CR_NO_SUCH_VALUE 0x25
#define CR_NO_SUCH_REGISTRY_KEY 0x2E
#define CR_NO_SUCH_DEVICE_INTERFACE 0x37

/* Property owners: DEVINST 1 and 2, then the interface and the class. */
enum { OWNER_ROOT = 1, OWNER_ADAPTER, OWNER_INTERFACE, OWNER_CLASS };
static const char *device_ids[] = { "HTREE\\ROOT\\0", "ROOT\\DISPLAY\\0000" };
static const char *interface_path = "\\\\?\\ROOT#DISPLAY#0000#{5b45201d-f2f2-4f3b-85bb-30ff1f953599}";
static const uint8_t display_class[16] = { 0x68, 0xe9, 0x36, 0x4d, 0x25, 0xe3, 0xce, 0x11,
                                           0xbf, 0xc1, 0x08, 0x00, 0x2b, 0xe1, 0x03, 0x18 };

struct prop { int owner; DEVPROPKEY key; uint32_t type, size; uint8_t *data; struct prop *next; };
static struct prop *props;

/* Device IDs and interface paths compare without regard to ASCII case, as on Windows. */
static int same(const uint16_t *w, const char *a)
{
    for (; *w && *a; w++, a++)
        if ((*w >= 'a' && *w <= 'z' ? *w - 32 : *w) != (*a >= 'a' && *a <= 'z' ? *a - 32 : *a))
            return 0;
    return *w == 0 && *a == 0;
}

static struct prop *find(int owner, const DEVPROPKEY *key)
{
    struct prop *p = props;
    while (p && !(p->owner == owner && memcmp(&p->key, key, sizeof *key) == 0))
        p = p->next;
    return p;
}

static CONFIGRET get(int owner, const DEVPROPKEY *key, uint32_t *type, uint8_t *buffer, uint32_t *size)
{
    if (!type || !size || (!buffer && *size))
        return CR_INVALID_POINTER;
    struct prop *p = find(owner, key);
    if (!p)
        return CR_NO_SUCH_VALUE;
    *type = p->type;
    if (*size < p->size)
    {
        *size = p->size;
        return CR_BUFFER_SMALL;
    }
    *size = p->size;
    memcpy(buffer, p->data, p->size);
    return CR_SUCCESS;
}

static CONFIGRET set(int owner, const DEVPROPKEY *key, uint32_t type, const uint8_t *buffer, uint32_t size)
{
    if (!key || (!buffer && size))
        return CR_INVALID_POINTER;
    struct prop *p = find(owner, key);
    if (!p)
    {
        p = calloc(1, sizeof *p);
        p->owner = owner;
        p->key = *key;
        p->next = props;
        props = p;
    }
    p->data = realloc(p->data, size ? size : 1);
    memcpy(p->data, buffer, size);
    p->type = type;
    p->size = size;
    return CR_SUCCESS;
}

/* A null or empty ID is the root device. */
CONFIGRET CM_Locate_DevNodeW(uint32_t *pdnDevInst, const uint16_t *pDeviceID, uint32_t ulFlags)
{
    if (!pdnDevInst)
        return CR_INVALID_POINTER;
    for (uint32_t i = 0; i < 2; i++)
        if ((!pDeviceID || !*pDeviceID) ? i == 0 : same(pDeviceID, device_ids[i]))
        {
            *pdnDevInst = OWNER_ROOT + i;
            return CR_SUCCESS;
        }
    return CR_NO_SUCH_DEVNODE;
}

/* CfgMgr32Dll declares the getters' DEVPROPKEY by value (the setters' by reference), so it is taken so here. */
CONFIGRET CM_Get_DevNode_PropertyW(uint32_t dnDevInst, DEVPROPKEY PropertyKey, uint32_t *PropertyType,
                                   uint8_t *PropertyBuffer, uint32_t *PropertyBufferSize, uint32_t ulFlags)
{
    if (dnDevInst != OWNER_ROOT && dnDevInst != OWNER_ADAPTER)
        return CR_INVALID_DEVNODE;
    return get(dnDevInst, &PropertyKey, PropertyType, PropertyBuffer, PropertyBufferSize);
}

CONFIGRET CM_Set_DevNode_PropertyW(uint32_t dnDevInst, const DEVPROPKEY *PropertyKey, uint32_t PropertyType,
                                   const uint8_t *PropertyBuffer, uint32_t PropertyBufferSize, uint32_t ulFlags)
{
    if (dnDevInst != OWNER_ROOT && dnDevInst != OWNER_ADAPTER)
        return CR_INVALID_DEVNODE;
    return set(dnDevInst, PropertyKey, PropertyType, PropertyBuffer, PropertyBufferSize);
}

CONFIGRET CM_Get_Device_Interface_PropertyW(const uint16_t *pszDeviceInterface, DEVPROPKEY PropertyKey,
                                            uint32_t *PropertyType, uint8_t *PropertyBuffer,
                                            uint32_t *PropertyBufferSize, uint32_t ulFlags)
{
    if (!pszDeviceInterface || !same(pszDeviceInterface, interface_path))
        return CR_NO_SUCH_DEVICE_INTERFACE;
    return get(OWNER_INTERFACE, &PropertyKey, PropertyType, PropertyBuffer, PropertyBufferSize);
}

CONFIGRET CM_Set_Device_Interface_PropertyW(const uint16_t *pszDeviceInterface, const DEVPROPKEY *PropertyKey,
                                            uint32_t PropertyType, const uint8_t *PropertyBuffer,
                                            uint32_t PropertyBufferSize, uint32_t ulFlags)
{
    if (!pszDeviceInterface || !same(pszDeviceInterface, interface_path))
        return CR_NO_SUCH_DEVICE_INTERFACE;
    return set(OWNER_INTERFACE, PropertyKey, PropertyType, PropertyBuffer, PropertyBufferSize);
}

CONFIGRET CM_Get_Class_PropertyW(const uint8_t *ClassGUID, DEVPROPKEY PropertyKey, uint32_t *PropertyType,
                                 uint8_t *PropertyBuffer, uint32_t *PropertyBufferSize, uint32_t ulFlags)
{
    if (!ClassGUID || memcmp(ClassGUID, display_class, 16) != 0)
        return CR_NO_SUCH_REGISTRY_KEY;
    return get(OWNER_CLASS, &PropertyKey, PropertyType, PropertyBuffer, PropertyBufferSize);
}

CONFIGRET CM_Set_Class_PropertyW(const uint8_t *ClassGUID, const DEVPROPKEY *PropertyKey, uint32_t PropertyType,
                                 const uint8_t *PropertyBuffer, uint32_t PropertyBufferSize, uint32_t ulFlags)
{
    if (!ClassGUID || memcmp(ClassGUID, display_class, 16) != 0)
        return CR_NO_SUCH_REGISTRY_KEY;
    return set(OWNER_CLASS, PropertyKey, PropertyType, PropertyBuffer, PropertyBufferSize);
}
