/*
 * Stand-in for zalroto-log-dll.dll, the product's native log library (bound by ZalrotoLogApi in
 * 003_ZalrotoCommon/src/Interop/Log.cs). SetupLog(folder) picks <folder>/logs/zalroto.log (the
 * folder the engine stand-in zips and uploads); each Log* call at or above the level that
 * SetLogLevel set appends one line "yyyy-mm-dd hh:mm:ss.mmm LEVEL [file:line function] message".
 * Levels are LogSeverity's values: 0 Verbose .. 4 Error, 5 None; the start level is Info.
 */
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <sys/stat.h>
#include <sys/time.h>
#include <time.h>

static char _logPath[4096];
static int _logLevel = 2;

/* UTF-16 (as .NET passes it) to UTF-8; NULL gives "". */
static void to_utf8(const uint16_t *s, char *out, size_t size)
{
    size_t n = 0;
    for (; s && *s && n + 4 < size; s++)
    {
        uint32_t c = *s;
        if (c >= 0xD800 && c < 0xDC00 && s[1] >= 0xDC00 && s[1] < 0xE000)
        {
            c = 0x10000 + ((c - 0xD800) << 10) + (s[1] - 0xDC00);
            s++;
        }
        if (c < 0x80) out[n++] = (char)c;
        else if (c < 0x800) { out[n++] = 0xC0 | (c >> 6); out[n++] = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { out[n++] = 0xE0 | (c >> 12); out[n++] = 0x80 | ((c >> 6) & 0x3F); out[n++] = 0x80 | (c & 0x3F); }
        else { out[n++] = 0xF0 | (c >> 18); out[n++] = 0x80 | ((c >> 12) & 0x3F); out[n++] = 0x80 | ((c >> 6) & 0x3F); out[n++] = 0x80 | (c & 0x3F); }
    }
    out[n] = 0;
}

void SetupLog(const uint16_t *commonAppDir)
{
    char dir[4096];
    to_utf8(commonAppDir, dir, sizeof dir - 32);
    mkdir(dir, 0777);
    strcat(dir, "/logs");
    mkdir(dir, 0777);
    snprintf(_logPath, sizeof _logPath, "%s/zalroto.log", dir);
}

int GetLogLevel(void)
{
    return _logLevel;
}

uint8_t SetLogLevel(int severity)
{
    if (severity < 0 || severity > 5)
        return 0;
    _logLevel = severity;
    return 1;
}

static void log_line(int level, const uint16_t *filename, const uint16_t *function, int line, const uint16_t *message)
{
    static const char *names[] = { "VERBOSE", "DEBUG", "INFO", "WARNING", "ERROR" };
    char file[512], func[256], text[16384], stamp[32];
    struct timeval tv;
    FILE *f;

    if (level < _logLevel || !_logPath[0] || !(f = fopen(_logPath, "a")))
        return;
    gettimeofday(&tv, NULL);
    strftime(stamp, sizeof stamp, "%Y-%m-%d %H:%M:%S", localtime(&tv.tv_sec));
    to_utf8(filename, file, sizeof file);
    to_utf8(function, func, sizeof func);
    to_utf8(message, text, sizeof text);
    fprintf(f, "%s.%03d %s ", stamp, (int)(tv.tv_usec / 1000), names[level]);
    if (file[0] || func[0])
        fprintf(f, "[%s:%d %s] ", file, line, func);
    fprintf(f, "%s\n", text);
    fclose(f);
}

void LogVerbose(const uint16_t *f, const uint16_t *fn, int l, const uint16_t *m) { log_line(0, f, fn, l, m); }
void LogDebug(const uint16_t *f, const uint16_t *fn, int l, const uint16_t *m) { log_line(1, f, fn, l, m); }
void LogInfo(const uint16_t *f, const uint16_t *fn, int l, const uint16_t *m) { log_line(2, f, fn, l, m); }
void LogWarning(const uint16_t *f, const uint16_t *fn, int l, const uint16_t *m) { log_line(3, f, fn, l, m); }
void LogError(const uint16_t *f, const uint16_t *fn, int l, const uint16_t *m) { log_line(4, f, fn, l, m); }
