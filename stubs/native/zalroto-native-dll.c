/*
 * Stand-in for zalroto-native-dll.dll, the product's streaming and sign-in engine (bound by
 * ZalrotoAgentApi in 003_ZalrotoCommon/src/Interop/ZalrotoAgentApi.cs): only the exports that the
 * agent's jobs reach. It answers as an unpaid ("basic") account and reports the features "{}",
 * which are the defaults of FeaturesManager.LicensedFeatures; it never grants more.
 *
 * Its work folder is Setup's appWorkDir:
 *   logs/                              the log files (the log library stand-in writes them)
 *   zalroto-logs-<yyyymmdd-hhmmss>.zip ZipLogFiles' archives of logs/ (stored, not compressed)
 *   uploads/<yyyymmdd-hhmmss>/         UploadLogs' copies of logs/, standing in for the vendor's server
 *   events.txt                         TrackEvent lines: time, name, parameters
 *   engine-standin.ini                 what a device or the user would supply, "key=value" lines,
 *                                      read each time they matter:
 *     headset=<name>       a headset runs the app: a signed-in session is ConnectedToApp, else
 *                          ReadyToConnect (read at Start, Login)
 *     adb=1                adb is installed (IsAdbExePathValid)
 *     adb-devices=<a>,<b>  the headsets that adb lists (GetAdbDevicesJson)
 *     diagnostic-mode=1    diagnostic mode is on from Setup
 *     upload-fail=1        the vendor's server cannot be reached: UploadLogs returns -1
 *     physical-screens=<n> the physical screens the machine has (1 when missing); more than the
 *                          one that the features it reports allow ("physical-monitors" of "{}")
 *                          is HasExceededPhysicalScreens
 *
 * Sign-in: Login(code, username) succeeds for a non-empty username and a code of 4 letters or
 * digits, else returns 1 (no username) or 2 (bad code); nothing is kept across runs.
 * ExtractCredentials decodes base64 of the UTF-8 text "<username>:<code>".
 * Callbacks run at once on the caller's thread: Start reports the features and the session
 * status, Login and SignOut the login status and, once started, the session status.
 */
#include <dirent.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>

enum { IsNotSignedIn = 6, ReadyToConnect = 1, ConnectedToApp = 3 };
enum { UsernameAndPairingCodeRequired = 0, SignedIn = 1 };

typedef void (*FeaturesCb)(const char *json);
typedef void (*StatusCb)(int status);
typedef uint8_t (*UploadCb)(int current, int total);

static char _workDir[4096];
static char _username[256];
static int _running, _diagnosticMode, _hevc, _nvenc, _quickSync, _amf;
static double _encodeQuality = 0.5;
static FeaturesCb _featuresCb;
static StatusCb _loginCb, _sessionCb;
static char _selectedAdb[16][128];

/* The session object: raw JSON keys and values, in order. */
static char *_sessionKeys[64], *_sessionValues[64];
static int _sessionCount;

/* ---- strings: .NET passes UTF-16, the work is done in UTF-8 ---- */

static char *utf8_dup(const uint16_t *s)
{
    size_t len = 0, n = 0;
    while (s && s[len])
        len++;
    char *out = malloc(len * 3 + 1);
    for (size_t i = 0; i < len; i++)
    {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < len && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        if (c < 0x80)
            out[n++] = c;
        else if (c < 0x800)
            out[n++] = 0xC0 | (c >> 6);
        else if (c < 0x10000)
            out[n++] = 0xE0 | (c >> 12);
        else
        {
            out[n++] = 0xF0 | (c >> 18);
            out[n++] = 0x80 | ((c >> 12) & 0x3F);
        }
        if (c >= 0x800)
            out[n++] = 0x80 | ((c >> 6) & 0x3F);
        if (c >= 0x80)
            out[n++] = 0x80 | (c & 0x3F);
    }
    out[n] = 0;
    return out;
}

/* Writes s as UTF-16 with its NUL; false when it does not fit sizeInWords. */
static int utf16_out(const char *s, size_t len, uint16_t *buffer, int sizeInWords)
{
    int n = 0;
    for (size_t i = 0; i < len; n++)
    {
        uint32_t c = (uint8_t)s[i++];
        int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        c &= more ? 0x3F >> more : 0x7F;
        while (more-- && i < len)
            c = (c << 6) | ((uint8_t)s[i++] & 0x3F);
        if (n + (c >= 0x10000) + 2 > sizeInWords)
            return 0;
        if (c >= 0x10000)
        {
            buffer[n++] = 0xD800 + ((c - 0x10000) >> 10);
            c = 0xDC00 + ((c - 0x10000) & 0x3FF);
        }
        buffer[n] = c;
    }
    if (n >= sizeInWords)
        return 0;
    buffer[n] = 0;
    return 1;
}

static void work_path(char *out, size_t size, const char *name)
{
    snprintf(out, size, "%s/%s", _workDir, name);
}

static void stamp(char *out, size_t size, const char *format)
{
    time_t now = time(NULL);
    strftime(out, size, format, localtime(&now));
}

/* A value of engine-standin.ini; "" when the file or the key is missing. */
static char *setting(const char *key, char *out, size_t size)
{
    char path[4200], line[1024];
    size_t keyLen = strlen(key);
    FILE *f;
    out[0] = 0;
    work_path(path, sizeof path, "engine-standin.ini");
    if (!(f = fopen(path, "r")))
        return out;
    while (fgets(line, sizeof line, f))
    {
        line[strcspn(line, "\r\n")] = 0;
        if (strncmp(line, key, keyLen) == 0 && line[keyLen] == '=')
            snprintf(out, size, "%s", line + keyLen + 1);
    }
    fclose(f);
    return out;
}

static int setting_on(const char *key)
{
    char value[16];
    return strcmp(setting(key, value, sizeof value), "1") == 0 || strcmp(value, "true") == 0;
}

static int session_status(void)
{
    char headset[128];
    if (!_username[0])
        return IsNotSignedIn;
    return setting("headset", headset, sizeof headset)[0] ? ConnectedToApp : ReadyToConnect;
}

/* ---- version, start, callbacks ---- */

int GetDllAbiVersion(void)
{
    return 4;
}

void Setup(const uint16_t *hostName, const uint16_t *appWorkDir, int majorVersion, int minorVersion, uint8_t isSystem)
{
    char *dir = utf8_dup(appWorkDir);
    snprintf(_workDir, sizeof _workDir, "%s", dir);
    free(dir);
    mkdir(_workDir, 0777);
    _diagnosticMode = setting_on("diagnostic-mode");
}

void SetUpdateFeaturesCallback(FeaturesCb cb) { _featuresCb = cb; }
void SetLoginStatusChangeCallback(StatusCb cb) { _loginCb = cb; }
void SetSessionStatusChangeCallback(StatusCb cb) { _sessionCb = cb; }

int Start(void)
{
    if (!_workDir[0])
        return 1;
    _running = 1;
    if (_featuresCb)
        _featuresCb("{}");
    if (_sessionCb)
        _sessionCb(session_status());
    return 0;
}

void Stop(void)
{
    _running = 0;
}

/* ---- account ---- */

static void signed_in_changed(void)
{
    if (_loginCb)
        _loginCb(_username[0] ? SignedIn : UsernameAndPairingCodeRequired);
    if (_running && _sessionCb)
        _sessionCb(session_status());
}

int Login(const uint16_t *securePairingCode, const uint16_t *username)
{
    int i;
    if (!username || !username[0])
        return 1;
    for (i = 0; securePairingCode && securePairingCode[i]; i++)
    {
        uint16_t c = securePairingCode[i];
        if (!((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z')))
            return 2;
    }
    if (i != 4)
        return 2;
    char *name = utf8_dup(username);
    snprintf(_username, sizeof _username, "%s", name);
    free(name);
    signed_in_changed();
    return 0;
}

uint8_t IsLoggedIn(void)
{
    return _username[0] != 0;
}

void SignOut(void)
{
    _username[0] = 0;
    signed_in_changed();
}

uint8_t UserId(uint16_t *buffer, int sizeInWords)
{
    return _username[0] && utf16_out(_username, strlen(_username), buffer, sizeInWords);
}

uint8_t GetAccountType(uint16_t *buffer, int sizeInWords)
{
    return utf16_out("basic", 5, buffer, sizeInWords);
}

uint8_t ExtractCredentials(const uint16_t *base64, uint16_t *usernameBuffer, int usernameSize, uint16_t *spcBuffer, int spcSize)
{
    static const char alphabet[] = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";
    char *text = utf8_dup(base64), *colon;
    size_t n = 0, bits = 0, acc = 0;
    int ok;
    for (char *c = text; *c && *c != '='; c++)
    {
        const char *at = strchr(alphabet, *c);
        if (!at)
        {
            free(text);
            return 0;
        }
        acc = (acc << 6) | (at - alphabet);
        if ((bits += 6) >= 8)
            text[n++] = (char)(acc >> (bits -= 8));
    }
    text[n] = 0;
    colon = strrchr(text, ':');
    ok = colon && colon != text && colon[1] &&
        utf16_out(text, colon - text, usernameBuffer, usernameSize) &&
        utf16_out(colon + 1, strlen(colon + 1), spcBuffer, spcSize);
    free(text);
    return ok;
}

/* ---- session object ---- */

static const char *skip_ws(const char *p)
{
    while (*p == ' ' || *p == '\t' || *p == '\r' || *p == '\n')
        p++;
    return p;
}

/* Past one JSON value (or a string when p is at '"'); NULL when malformed. */
static const char *skip_value(const char *p)
{
    int depth = 0;
    do
    {
        if (*p == '"')
        {
            for (p++; *p != '"'; p++)
                if (!*p || (*p == '\\' && !*++p))
                    return NULL;
            p++;
        }
        else if (*p == '{' || *p == '[')
            depth++, p++;
        else if (*p == '}' || *p == ']')
        {
            if (--depth < 0)
                return NULL;
            p++;
        }
        else if (depth == 0)
        {
            const char *start = p;
            p += strcspn(p, ",}] \t\r\n");
            return p == start ? NULL : p;
        }
        else if (!*p)
            return NULL;
        else
            p++;
    } while (depth > 0);
    return p;
}

static void session_set(const char *key, size_t keyLen, const char *value, size_t valueLen)
{
    int i;
    for (i = 0; i < _sessionCount; i++)
        if (strlen(_sessionKeys[i]) == keyLen && strncmp(_sessionKeys[i], key, keyLen) == 0)
            break;
    if (i == 64)
        return;
    if (i == _sessionCount)
        _sessionKeys[_sessionCount++] = strndup(key, keyLen);
    else
        free(_sessionValues[i]);
    _sessionValues[i] = strndup(value, valueLen);
}

/* Members of a JSON object overwrite or join the session's; anything else changes nothing. */
static int session_update(const char *json, int apply)
{
    const char *p = skip_ws(json), *key, *value, *end;
    if (*p++ != '{')
        return 0;
    for (p = skip_ws(p); *p != '}'; p = skip_ws(p + 1))
    {
        if (*(key = p) != '"' || !(end = skip_value(key)) || *(p = skip_ws(end)) != ':')
            return 0;
        if (!(p = skip_value(value = skip_ws(p + 1))))
            return 0;
        if (apply)
            session_set(key, end - key, value, p - value);
        if (*(p = skip_ws(p)) == '}')
            break;
        if (*p != ',')
            return 0;
    }
    return *skip_ws(p + 1) == 0;
}

static void session_init(void)
{
    if (_sessionCount == 0)
        session_update("{\"Capture\":\"{\\\"EnableAppFrames\\\":0}\","
                       "\"WebRTC\":\"{\\\"EnableRemoteConnection\\\":\\\"0\\\"}\",\"EnableAudio\":false}", 1);
}

void UpdateSessionJson(const uint16_t *jsonText)
{
    char *json = utf8_dup(jsonText);
    session_init();
    if (session_update(json, 0))
        session_update(json, 1);
    free(json);
}

uint8_t QuerySessionJson(uint16_t *buffer, int sizeInWords, uint8_t log, uint8_t ignoreAmplitudeData)
{
    size_t size = 3, n = 1;
    int i, ok;
    session_init();
    for (i = 0; i < _sessionCount; i++)
        size += strlen(_sessionKeys[i]) + strlen(_sessionValues[i]) + 2;
    char *json = malloc(size);
    json[0] = '{';
    for (i = 0; i < _sessionCount; i++)
        n += sprintf(json + n, "%s%s:%s", i ? "," : "", _sessionKeys[i], _sessionValues[i]);
    json[n++] = '}';
    ok = utf16_out(json, n, buffer, sizeInWords);
    free(json);
    return ok;
}

/* ---- analytics ---- */

void TrackEventWithParameters(const uint16_t *eventName, const uint16_t *jsonParams)
{
    char path[4200], when[32];
    char *name = utf8_dup(eventName), *params = utf8_dup(jsonParams);
    FILE *f;
    work_path(path, sizeof path, "events.txt");
    stamp(when, sizeof when, "%Y-%m-%dT%H:%M:%S");
    if ((f = fopen(path, "a")))
    {
        fprintf(f, "%s\t%s\t%s\n", when, name, params);
        fclose(f);
    }
    free(name);
    free(params);
}

void TrackEvent(const uint16_t *eventName)
{
    TrackEventWithParameters(eventName, NULL);
}

/* ---- logs: zip and upload ---- */

static int compare_names(const void *a, const void *b)
{
    return strcmp(a, b);
}

/* The regular files of <work>/logs, sorted by name. */
static int list_logs(char (*names)[256], int max)
{
    char dir[4200], path[4500];
    struct dirent *entry;
    struct stat st;
    int n = 0;
    DIR *d;
    work_path(dir, sizeof dir, "logs");
    if (!(d = opendir(dir)))
        return 0;
    while ((entry = readdir(d)) && n < max)
    {
        snprintf(path, sizeof path, "%s/%s", dir, entry->d_name);
        if (stat(path, &st) == 0 && S_ISREG(st.st_mode))
            snprintf(names[n++], 256, "%s", entry->d_name);
    }
    closedir(d);
    qsort(names, n, 256, compare_names);
    return n;
}

static char *read_log(const char *name, long *size, time_t *mtime)
{
    char path[4500];
    struct stat st;
    char *data = NULL;
    FILE *f;
    snprintf(path, sizeof path, "%s/logs/%s", _workDir, name);
    if (stat(path, &st) != 0 || !(f = fopen(path, "rb")))
        return NULL;
    data = malloc(st.st_size + 1);
    *size = (long)fread(data, 1, st.st_size, f);
    *mtime = st.st_mtime;
    fclose(f);
    return data;
}

static void put16(FILE *f, unsigned v) { fputc(v & 0xFF, f); fputc((v >> 8) & 0xFF, f); }
static void put32(FILE *f, uint32_t v) { put16(f, v & 0xFFFF); put16(f, v >> 16); }

static uint32_t crc32(const char *data, long size)
{
    uint32_t crc = 0xFFFFFFFF;
    for (long i = 0; i < size; i++)
    {
        crc ^= (uint8_t)data[i];
        for (int k = 0; k < 8; k++)
            crc = (crc >> 1) ^ (0xEDB88320 & -(crc & 1));
    }
    return ~crc;
}

/* One header of a stored entry: local (central = 0) or central directory (central = offset + 1). */
static void zip_header(FILE *f, const char *name, uint32_t crc, long size, time_t mtime, long central)
{
    struct tm *t = localtime(&mtime);
    put32(f, central ? 0x02014b50 : 0x04034b50);
    if (central)
        put16(f, 20);
    put16(f, 10);
    put16(f, 0x0800); /* UTF-8 names */
    put16(f, 0);      /* stored */
    put16(f, (t->tm_hour << 11) | (t->tm_min << 5) | (t->tm_sec / 2));
    put16(f, ((t->tm_year - 80) << 9) | ((t->tm_mon + 1) << 5) | t->tm_mday);
    put32(f, crc);
    put32(f, size);
    put32(f, size);
    put16(f, strlen(name));
    put16(f, 0);
    if (central)
    {
        put16(f, 0);
        put16(f, 0);
        put16(f, 0);
        put32(f, 0);
        put32(f, central - 1);
    }
    fputs(name, f);
}

/* 0 and the archive's path, 1 when there are no log files, -1 when it cannot be written. */
int ZipLogFiles(uint16_t *bufferOut, int sizeInWords)
{
    static char names[256][256];
    uint32_t crcs[256];
    long sizes[256], offsets[256], start, end;
    time_t mtimes[256];
    char path[4200], file[64];
    int n = list_logs(names, 256), i;
    FILE *f;

    if (n == 0)
        return 1;
    stamp(file, sizeof file, "zalroto-logs-%Y%m%d-%H%M%S.zip");
    work_path(path, sizeof path, file);
    if (!(f = fopen(path, "wb")))
        return -1;
    for (i = 0; i < n; i++)
    {
        char *data = read_log(names[i], &sizes[i], &mtimes[i]);
        if (!data)
            sizes[i] = 0, mtimes[i] = time(NULL);
        crcs[i] = crc32(data, sizes[i]);
        offsets[i] = ftell(f);
        zip_header(f, names[i], crcs[i], sizes[i], mtimes[i], 0);
        fwrite(data, 1, sizes[i], f);
        free(data);
    }
    start = ftell(f);
    for (i = 0; i < n; i++)
        zip_header(f, names[i], crcs[i], sizes[i], mtimes[i], offsets[i] + 1);
    end = ftell(f);
    put32(f, 0x06054b50);
    put16(f, 0);
    put16(f, 0);
    put16(f, n);
    put16(f, n);
    put32(f, end - start);
    put32(f, start);
    put16(f, 0);
    if (fclose(f) != 0)
        return -1;
    return utf16_out(path, strlen(path), bufferOut, sizeInWords) ? 0 : -1;
}

/* The number of files copied, -2 when cb asks to stop, -1 on failure. */
int UploadLogs(UploadCb cb)
{
    static char names[256][256];
    char dir[4200], path[4500], when[32];
    int n = list_logs(names, 256), i;

    if (setting_on("upload-fail"))
        return -1;
    work_path(dir, sizeof dir, "uploads");
    mkdir(dir, 0777);
    stamp(when, sizeof when, "/%Y%m%d-%H%M%S");
    strcat(dir, when);
    mkdir(dir, 0777);
    for (i = 0; i < n; i++)
    {
        long size;
        time_t mtime;
        char *data = read_log(names[i], &size, &mtime);
        FILE *f = NULL;
        int copied;
        snprintf(path, sizeof path, "%s/%s", dir, names[i]);
        copied = data && (f = fopen(path, "wb")) && fwrite(data, 1, size, f) == (size_t)size;
        if (f && fclose(f) != 0)
            copied = 0;
        free(data);
        if (!copied)
            return -1;
        if (cb && !cb(i + 1, n))
            return -2;
    }
    return n;
}

/* ---- headsets over adb ---- */

uint8_t IsAdbExePathValid(void)
{
    return setting_on("adb");
}

static int is_selected(const char *name)
{
    for (int i = 0; i < 16; i++)
        if (name[0] && strcmp(_selectedAdb[i], name) == 0)
            return 1;
    return 0;
}

void SelectAdbDevice(const uint16_t *deviceName, uint8_t select)
{
    char *name = utf8_dup(deviceName);
    int i, slot = -1;
    for (i = 0; i < 16 && name[0]; i++)
        if (strcmp(_selectedAdb[i], name) == 0)
            slot = i;
    if (!select && slot >= 0)
        _selectedAdb[slot][0] = 0;
    for (i = 0; select && slot < 0 && name[0] && i < 16; i++)
        if (!_selectedAdb[i][0])
        {
            snprintf(_selectedAdb[i], sizeof _selectedAdb[i], "%s", name);
            break;
        }
    free(name);
}

uint8_t GetAdbDevicesJson(uint16_t *bufferOut, int sizeInWords)
{
    char list[1024], json[4096];
    size_t n = 1;
    json[0] = '[';
    if (IsAdbExePathValid())
        for (char *name = strtok(setting("adb-devices", list, sizeof list), ","); name && n < sizeof json - 400;
             name = strtok(NULL, ","))
        {
            n += snprintf(json + n, sizeof json - n, "%s{\"Name\":\"", n > 1 ? "," : "");
            for (char *c = name; *c; c++)
                n += snprintf(json + n, sizeof json - n, *c == '"' || *c == '\\' ? "\\%c" : "%c", *c);
            n += snprintf(json + n, sizeof json - n, "\",\"Selected\":\"%s\"}", is_selected(name) ? "true" : "false");
        }
    json[n++] = ']';
    return utf16_out(json, n, bufferOut, sizeInWords);
}

/* ---- the machine's screens ---- */

/* FeaturesManager's default "physical-monitors", which the features "{}" leave in force. */
enum { AllowedPhysicalScreens = 1 };

uint8_t HasExceededPhysicalScreens(void)
{
    char screens[16];
    return atoi(setting("physical-screens", screens, sizeof screens)) > AllowedPhysicalScreens;
}

/* ---- encoder and diagnostics ---- */

double GetEncodeQuality(void) { return _encodeQuality; }
void SetEncodeQuality(double encodeQuality) { _encodeQuality = encodeQuality; }
void SetEnableHevc(uint8_t enable) { _hevc = enable; }
void SetEnableHwEncodings(uint8_t enableNvenc, uint8_t enableQuickSync, uint8_t enableAmf)
{
    _nvenc = enableNvenc;
    _quickSync = enableQuickSync;
    _amf = enableAmf;
}
uint8_t IsEnabledDiagnosticMode(void) { return _diagnosticMode; }
void SetEnableDiagnosticMode(uint8_t enable) { _diagnosticMode = enable; }
