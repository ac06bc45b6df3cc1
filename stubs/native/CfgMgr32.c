/*
 * Stand-in for Windows' CfgMgr32.dll (the Configuration Manager API), for the CM_* functions that
 * CfgMgr32Dll's wrappers call (the raw declarations that no wrapper calls are left out). It keeps a
 * small device store in memory: the root device HTREE\ROOT\0 (DEVINST 1) and its one child, the
 * virtual display adapter ROOT\DISPLAY\0000 (DEVINST 2) of the Display class
 * {4d36e968-e325-11ce-bfc1-08002be10318}, with one device interface. Properties are kept per
 * device, class and interface as (DEVPROPKEY, DEVPROPTYPE, bytes), registry properties per device as
 * (CM_DRP value, registry type, bytes), for the life of the process, and returned with the real
 * buffer-size protocol; the key lists are made from what is stored. The adapter can be disabled and
 * enabled (its status and problem follow); the device ID list holds the store's devices as the
 * filter and the CM_GETIDLIST_FILTER_* flags pick them. Strings are UTF-16.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef uint32_t CONFIGRET;
typedef struct { uint8_t fmtid[16]; uint32_t pid; } DEVPROPKEY;

#define CR_SUCCESS 0x00
#define CR_INVALID_POINTER 0x03
#define CR_INVALID_FLAG 0x04
#define CR_INVALID_DEVNODE 0x05
#define CR_NO_SUCH_DEVNODE 0x0D
#define CR_BUFFER_SMALL 0x1A
#define CR_NO_SUCH_VALUE 0x25
#define CR_NO_SUCH_REGISTRY_KEY 0x2E
#define CR_NOT_DISABLEABLE 0x31
#define CR_INVALID_PROPERTY 0x35
#define CR_NO_SUCH_DEVICE_INTERFACE 0x37

#define CM_DRP_SERVICE 0x05
#define CM_DRP_MAX 0x25
#define CM_DISABLE_BITS 0x0F
#define CM_GETIDLIST_FILTER_ENUMERATOR 0x001
#define CM_GETIDLIST_FILTER_SERVICE 0x002
#define CM_GETIDLIST_FILTER_RELATIONS 0x0BC /* ejection, removal, power, bus and transport relations */
#define CM_GETIDLIST_FILTER_BUSRELATIONS 0x020
#define CM_GETIDLIST_FILTER_PRESENT 0x100
#define CM_GETIDLIST_FILTER_CLASS 0x200
#define CM_GETIDLIST_DONOTGENERATE 0x10000040
#define CM_GETIDLIST_FILTER_BITS 0x100003FF
#define DN_ROOT_ENUMERATED 0x00000001
#define DN_DRIVER_LOADED 0x00000002
#define DN_STARTED 0x00000008
#define DN_HAS_PROBLEM 0x00000400
#define DN_DISABLEABLE 0x00002000
#define DN_NT_ENUMERATOR 0x00800000
#define DN_NT_DRIVER 0x01000000
#define CM_PROB_DISABLED 0x16

/* Property owners: DEVINST 1 and 2, then the interface and the class; a device's registry properties are owned by
 * the negated DEVINST, under the key with a zero fmtid and the CM_DRP value as pid. */
enum { OWNER_ROOT = 1, OWNER_ADAPTER, OWNER_INTERFACE, OWNER_CLASS };
#define REGISTRY(devinst) (-(int)(devinst))
static const char *device_ids[] = { "HTREE\\ROOT\\0", "ROOT\\DISPLAY\\0000" };
static const char *interface_path = "\\\\?\\ROOT#DISPLAY#0000#{5b45201d-f2f2-4f3b-85bb-30ff1f953599}";
static const uint8_t display_class[16] = { 0x68, 0xe9, 0x36, 0x4d, 0x25, 0xe3, 0xce, 0x11,
                                           0xbf, 0xc1, 0x08, 0x00, 0x2b, 0xe1, 0x03, 0x18 };
static const char *display_class_name = "{4d36e968-e325-11ce-bfc1-08002be10318}";
/* The registry type of each CM_DRP value (REG_SZ 1, REG_BINARY 3, REG_DWORD 4, REG_MULTI_SZ 7; 0 for none). */
static const char registry_types[CM_DRP_MAX + 2] = "01770100111411114477344131444413444471";
static int adapter_disabled;

struct prop { int owner; DEVPROPKEY key; uint32_t type, size; uint8_t *data; struct prop *next; };
static struct prop *props;

/* Device IDs, interface paths, class and service names compare without regard to ASCII case, as on Windows. */
static int upper(int c)
{
    return c >= 'a' && c <= 'z' ? c - 32 : c;
}

/* The length of w when a starts with it, else -1. */
static int prefix(const uint16_t *w, const char *a)
{
    int n = 0;
    for (; w[n]; n++)
        if (upper(w[n]) != upper(a[n]))
            return -1;
    return n;
}

static int same(const uint16_t *w, const char *a)
{
    int n = prefix(w, a);
    return n >= 0 && a[n] == 0;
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
    /* A query without a buffer answers CR_BUFFER_SMALL with the size, even for a value of 0 bytes. */
    if (!buffer || *size < p->size)
    {
        *size = p->size;
        return CR_BUFFER_SMALL;
    }
    *size = p->size;
    memcpy(buffer, p->data, p->size);
    return CR_SUCCESS;
}

/* The keys that owner holds, in the order they were first set. */
static CONFIGRET keys(int owner, DEVPROPKEY *array, uint32_t *count)
{
    if (!count || (!array && *count))
        return CR_INVALID_POINTER;
    uint32_t n = 0;
    for (struct prop *p = props; p; p = p->next)
        n += p->owner == owner;
    if (!array || *count < n)
    {
        *count = n;
        return CR_BUFFER_SMALL;
    }
    *count = n;
    for (struct prop *p = props; p; p = p->next)
        if (p->owner == owner)
            array[--n] = p->key;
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

CONFIGRET CM_Get_DevNode_PropertyW(uint32_t dnDevInst, const DEVPROPKEY *PropertyKey, uint32_t *PropertyType,
                                   uint8_t *PropertyBuffer, uint32_t *PropertyBufferSize, uint32_t ulFlags)
{
    if (dnDevInst != OWNER_ROOT && dnDevInst != OWNER_ADAPTER)
        return CR_INVALID_DEVNODE;
    return get(dnDevInst, PropertyKey, PropertyType, PropertyBuffer, PropertyBufferSize);
}

CONFIGRET CM_Set_DevNode_PropertyW(uint32_t dnDevInst, const DEVPROPKEY *PropertyKey, uint32_t PropertyType,
                                   const uint8_t *PropertyBuffer, uint32_t PropertyBufferSize, uint32_t ulFlags)
{
    if (dnDevInst != OWNER_ROOT && dnDevInst != OWNER_ADAPTER)
        return CR_INVALID_DEVNODE;
    return set(dnDevInst, PropertyKey, PropertyType, PropertyBuffer, PropertyBufferSize);
}

CONFIGRET CM_Get_Device_Interface_PropertyW(const uint16_t *pszDeviceInterface, const DEVPROPKEY *PropertyKey,
                                            uint32_t *PropertyType, uint8_t *PropertyBuffer,
                                            uint32_t *PropertyBufferSize, uint32_t ulFlags)
{
    if (!pszDeviceInterface || !same(pszDeviceInterface, interface_path))
        return CR_NO_SUCH_DEVICE_INTERFACE;
    return get(OWNER_INTERFACE, PropertyKey, PropertyType, PropertyBuffer, PropertyBufferSize);
}

CONFIGRET CM_Set_Device_Interface_PropertyW(const uint16_t *pszDeviceInterface, const DEVPROPKEY *PropertyKey,
                                            uint32_t PropertyType, const uint8_t *PropertyBuffer,
                                            uint32_t PropertyBufferSize, uint32_t ulFlags)
{
    if (!pszDeviceInterface || !same(pszDeviceInterface, interface_path))
        return CR_NO_SUCH_DEVICE_INTERFACE;
    return set(OWNER_INTERFACE, PropertyKey, PropertyType, PropertyBuffer, PropertyBufferSize);
}

CONFIGRET CM_Get_Class_PropertyW(const uint8_t *ClassGUID, const DEVPROPKEY *PropertyKey, uint32_t *PropertyType,
                                 uint8_t *PropertyBuffer, uint32_t *PropertyBufferSize, uint32_t ulFlags)
{
    if (!ClassGUID || memcmp(ClassGUID, display_class, 16) != 0)
        return CR_NO_SUCH_REGISTRY_KEY;
    return get(OWNER_CLASS, PropertyKey, PropertyType, PropertyBuffer, PropertyBufferSize);
}

CONFIGRET CM_Set_Class_PropertyW(const uint8_t *ClassGUID, const DEVPROPKEY *PropertyKey, uint32_t PropertyType,
                                 const uint8_t *PropertyBuffer, uint32_t PropertyBufferSize, uint32_t ulFlags)
{
    if (!ClassGUID || memcmp(ClassGUID, display_class, 16) != 0)
        return CR_NO_SUCH_REGISTRY_KEY;
    return set(OWNER_CLASS, PropertyKey, PropertyType, PropertyBuffer, PropertyBufferSize);
}

CONFIGRET CM_Get_DevNode_Property_KeysW(uint32_t dnDevInst, DEVPROPKEY *PropertyKeyArray, uint32_t *PropertyKeyCount,
                                        uint32_t ulFlags)
{
    if (dnDevInst != OWNER_ROOT && dnDevInst != OWNER_ADAPTER)
        return CR_INVALID_DEVNODE;
    return ulFlags ? CR_INVALID_FLAG : keys(dnDevInst, PropertyKeyArray, PropertyKeyCount);
}

CONFIGRET CM_Get_Device_Interface_Property_KeysW(const uint16_t *pszDeviceInterface, DEVPROPKEY *PropertyKeyArray,
                                                 uint32_t *PropertyKeyCount, uint32_t ulFlags)
{
    if (!pszDeviceInterface || !same(pszDeviceInterface, interface_path))
        return CR_NO_SUCH_DEVICE_INTERFACE;
    return ulFlags ? CR_INVALID_FLAG : keys(OWNER_INTERFACE, PropertyKeyArray, PropertyKeyCount);
}

CONFIGRET CM_Get_Class_Property_KeysW(const uint8_t *ClassGUID, DEVPROPKEY *PropertyKeyArray,
                                      uint32_t *PropertyKeyCount, uint32_t ulFlags)
{
    if (!ClassGUID || memcmp(ClassGUID, display_class, 16) != 0)
        return CR_NO_SUCH_REGISTRY_KEY;
    return keys(OWNER_CLASS, PropertyKeyArray, PropertyKeyCount);
}

/* The checks that a registry property's get and set share. */
static CONFIGRET registry_args(uint32_t dnDevInst, uint32_t ulProperty, uint32_t ulFlags)
{
    if (dnDevInst != OWNER_ROOT && dnDevInst != OWNER_ADAPTER)
        return CR_INVALID_DEVNODE;
    if (ulProperty > CM_DRP_MAX || registry_types[ulProperty] == '0')
        return CR_INVALID_PROPERTY;
    return ulFlags ? CR_INVALID_FLAG : CR_SUCCESS;
}

/* The registry type comes with the CM_DRP value; pulRegDataType may be NULL. */
CONFIGRET CM_Get_DevNode_Registry_PropertyW(uint32_t dnDevInst, uint32_t ulProperty, uint32_t *pulRegDataType,
                                            uint8_t *Buffer, uint32_t *pulLength, uint32_t ulFlags)
{
    CONFIGRET cr = registry_args(dnDevInst, ulProperty, ulFlags);
    if (cr != CR_SUCCESS)
        return cr;
    uint32_t type;
    DEVPROPKEY key = { .pid = ulProperty };
    cr = get(REGISTRY(dnDevInst), &key, &type, Buffer, pulLength);
    if (pulRegDataType && (cr == CR_SUCCESS || cr == CR_BUFFER_SMALL))
        *pulRegDataType = type;
    return cr;
}

/* A length of 0 deletes the value. */
CONFIGRET CM_Set_DevNode_Registry_PropertyW(uint32_t dnDevInst, uint32_t ulProperty, const uint8_t *Buffer,
                                            uint32_t ulLength, uint32_t ulFlags)
{
    CONFIGRET cr = registry_args(dnDevInst, ulProperty, ulFlags);
    if (cr != CR_SUCCESS)
        return cr;
    DEVPROPKEY key = { .pid = ulProperty };
    if (ulLength)
        return set(REGISTRY(dnDevInst), &key, registry_types[ulProperty] - '0', Buffer, ulLength);
    for (struct prop **p = &props; *p; p = &(*p)->next)
        if ((*p)->owner == REGISTRY(dnDevInst) && (*p)->key.pid == ulProperty)
        {
            struct prop *gone = *p;
            *p = gone->next;
            free(gone->data);
            free(gone);
            break;
        }
    return CR_SUCCESS;
}

/* Only the adapter can be disabled; it stays so, with the problem CM_PROB_DISABLED, until it is enabled. */
CONFIGRET CM_Disable_DevNode(uint32_t dnDevInst, uint32_t ulFlags)
{
    if (dnDevInst != OWNER_ROOT && dnDevInst != OWNER_ADAPTER)
        return CR_INVALID_DEVNODE;
    if (ulFlags & ~CM_DISABLE_BITS)
        return CR_INVALID_FLAG;
    if (dnDevInst == OWNER_ROOT)
        return CR_NOT_DISABLEABLE;
    adapter_disabled = 1;
    return CR_SUCCESS;
}

CONFIGRET CM_Enable_DevNode(uint32_t dnDevInst, uint32_t ulFlags)
{
    if (dnDevInst != OWNER_ROOT && dnDevInst != OWNER_ADAPTER)
        return CR_INVALID_DEVNODE;
    if (ulFlags)
        return CR_INVALID_FLAG;
    if (dnDevInst == OWNER_ADAPTER)
        adapter_disabled = 0;
    return CR_SUCCESS;
}

CONFIGRET CM_Get_DevNode_Status(uint32_t *pulStatus, uint32_t *pulProblemNumber, uint32_t dnDevInst, uint32_t ulFlags)
{
    if (!pulStatus || !pulProblemNumber)
        return CR_INVALID_POINTER;
    if (dnDevInst != OWNER_ROOT && dnDevInst != OWNER_ADAPTER)
        return CR_INVALID_DEVNODE;
    if (ulFlags)
        return CR_INVALID_FLAG;
    int disabled = dnDevInst == OWNER_ADAPTER && adapter_disabled;
    *pulStatus = DN_NT_ENUMERATOR | DN_NT_DRIVER | (disabled ? DN_HAS_PROBLEM : DN_DRIVER_LOADED | DN_STARTED) |
                 (dnDevInst == OWNER_ADAPTER ? DN_ROOT_ENUMERATED | DN_DISABLEABLE : 0);
    *pulProblemNumber = disabled ? CM_PROB_DISABLED : 0;
    return CR_SUCCESS;
}

/* Whether the device's registry Service value names the service, ASCII case aside. */
static int has_service(uint32_t devinst, const uint16_t *service)
{
    DEVPROPKEY key = { .pid = CM_DRP_SERVICE };
    struct prop *p = find(REGISTRY(devinst), &key);
    const uint16_t *s = p ? (const uint16_t *)p->data : NULL;
    uint32_t i = 0, n = p ? p->size / 2 : 0;
    for (; i < n && s[i] && service[i]; i++)
        if (upper(s[i]) != upper(service[i]))
            return 0;
    return p && service[i] == 0 && (i == n || s[i] == 0);
}

/* Whether the ID list that the filter and flags ask for holds the device. */
static int listed(uint32_t devinst, const uint16_t *filter, uint32_t flags)
{
    const char *id = device_ids[devinst - OWNER_ROOT];
    int n;
    if (flags & CM_GETIDLIST_FILTER_ENUMERATOR) /* an enumerator, optionally followed by more of the ID */
        return (n = prefix(filter, id)) >= 0 && (id[n] == 0 || id[n] == '\\');
    if (flags & CM_GETIDLIST_FILTER_SERVICE)
        return has_service(devinst, filter);
    if (flags & CM_GETIDLIST_FILTER_CLASS)
        return devinst == OWNER_ADAPTER && same(filter, display_class_name);
    if (flags & CM_GETIDLIST_FILTER_BUSRELATIONS) /* the adapter is the root device's one child */
        return devinst == OWNER_ADAPTER && same(filter, device_ids[0]);
    return !(flags & CM_GETIDLIST_FILTER_RELATIONS); /* no device here has the other relations */
}

/* Writes the list (each ID and its NUL, then one more NUL) into buffer when one is given; returns its length. */
static uint32_t id_list(const uint16_t *filter, uint32_t flags, uint16_t *buffer)
{
    uint32_t n = 0;
    for (uint32_t d = OWNER_ROOT; d <= OWNER_ADAPTER; d++)
        if (listed(d, filter, flags))
        {
            const char *id = device_ids[d - OWNER_ROOT];
            for (size_t i = 0; buffer && i <= strlen(id); i++)
                buffer[n + i] = id[i];
            n += strlen(id) + 1;
        }
    if (buffer)
        buffer[n] = 0;
    return n + 1;
}

/* Every filter flag needs the filter string. */
static CONFIGRET check_list_args(const uint16_t *pszFilter, uint32_t ulFlags)
{
    if (ulFlags & ~CM_GETIDLIST_FILTER_BITS)
        return CR_INVALID_FLAG;
    if (!pszFilter && (ulFlags & ~(CM_GETIDLIST_FILTER_PRESENT | CM_GETIDLIST_DONOTGENERATE)))
        return CR_INVALID_POINTER;
    return CR_SUCCESS;
}

/* Lengths are in characters. */
CONFIGRET CM_Get_Device_ID_List_SizeW(uint32_t *pulLen, const uint16_t *pszFilter, uint32_t ulFlags)
{
    CONFIGRET cr = pulLen ? check_list_args(pszFilter, ulFlags) : CR_INVALID_POINTER;
    if (cr == CR_SUCCESS)
        *pulLen = id_list(pszFilter, ulFlags, NULL);
    return cr;
}

CONFIGRET CM_Get_Device_ID_ListW(const uint16_t *pszFilter, uint16_t *Buffer, uint32_t BufferLen, uint32_t ulFlags)
{
    CONFIGRET cr = Buffer ? check_list_args(pszFilter, ulFlags) : CR_INVALID_POINTER;
    if (cr != CR_SUCCESS)
        return cr;
    if (id_list(pszFilter, ulFlags, NULL) > BufferLen)
        return CR_BUFFER_SMALL;
    id_list(pszFilter, ulFlags, Buffer);
    return CR_SUCCESS;
}
