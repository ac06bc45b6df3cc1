/*
 * Stand-in for the Windows kernel32.dll (built as libkernel32.so), for Zalroto.Common.Interop.Kernel32Dll.
 * Only the functions Kernel32Dll imports: the private-profile (INI file) calls GetPrivateProfileStringW,
 * GetPrivateProfileSectionNamesW and WritePrivateProfileStringW, and FormatMessageW.
 * Win32 semantics: section and key names match case-insensitively; a file that starts with the UTF-16LE byte
 * order mark is read and written as UTF-16LE, any other file as 8-bit text; a write creates the file (8-bit) and
 * the section as needed; a NULL value deletes the key, a NULL key the whole section; lists come back as
 * "a\0b\0\0"; a value or list too long for the buffer is cut and returns size - 1 or size - 2.
 * Strings are UTF-16 (uint16_t) as Windows passes them.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef uint16_t wc;
typedef struct { wc *s; size_t n; } line_t;
typedef struct { line_t *l; size_t n; int utf16; } ini_t;

static size_t wlen(const wc *s) { size_t n = 0; while (s[n]) n++; return n; }

static FILE *wopen(const wc *p, const char *mode)
{
    size_t n = wlen(p);
    char *o = malloc(n * 3 + 1), *q = o;
    for (size_t i = 0; i < n; i++)
    {
        uint32_t c = p[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && p[i + 1] >= 0xDC00 && p[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (p[++i] - 0xDC00);
        if (c < 0x80) *q++ = c;
        else if (c < 0x800) { *q++ = 0xC0 | c >> 6; *q++ = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { *q++ = 0xE0 | c >> 12; *q++ = 0x80 | (c >> 6 & 0x3F); *q++ = 0x80 | (c & 0x3F); }
        else { *q++ = 0xF0 | c >> 18; *q++ = 0x80 | (c >> 12 & 0x3F); *q++ = 0x80 | (c >> 6 & 0x3F); *q++ = 0x80 | (c & 0x3F); }
    }
    *q = 0;
    FILE *f = fopen(o, mode);
    free(o);
    return f;
}

static void insert_line(ini_t *ini, size_t at, const wc *s, size_t n)
{
    ini->l = realloc(ini->l, (ini->n + 1) * sizeof *ini->l);
    memmove(ini->l + at + 1, ini->l + at, (ini->n - at) * sizeof *ini->l);
    ini->l[at].s = malloc((n + 1) * sizeof(wc));
    memcpy(ini->l[at].s, s, n * sizeof(wc));
    ini->l[at].n = n;
    ini->n++;
}

static void remove_lines(ini_t *ini, size_t from, size_t to)
{
    for (size_t i = from; i < to; i++) free(ini->l[i].s);
    memmove(ini->l + from, ini->l + to, (ini->n - to) * sizeof *ini->l);
    ini->n -= to - from;
}

static void free_ini(ini_t *ini) { remove_lines(ini, 0, ini->n); free(ini->l); }

/* Reads the file into lines; returns 0 (and an empty 8-bit ini) when it cannot be opened. */
static int load(const wc *file, ini_t *ini)
{
    memset(ini, 0, sizeof *ini);
    FILE *f = wopen(file, "rb");
    if (!f) return 0;
    size_t len = 0, cap = 4096, count, start = 0;
    unsigned char *b = malloc(cap);
    for (size_t r; (r = fread(b + len, 1, cap - len, f)) > 0; )
        if ((len += r) == cap) b = realloc(b, cap *= 2);
    fclose(f);
    ini->utf16 = len >= 2 && b[0] == 0xFF && b[1] == 0xFE;
    count = ini->utf16 ? (len - 2) / 2 : len;
    wc *t = malloc((count + 1) * sizeof(wc));
    for (size_t i = 0; i < count; i++) t[i] = ini->utf16 ? (wc)(b[2 + 2 * i] | b[3 + 2 * i] << 8) : b[i];
    for (size_t i = 0; i <= count; i++)
    {
        if (i < count && t[i] != '\n') continue;
        if (i == count && start == count) break;
        size_t n = i - start;
        if (n && t[start + n - 1] == '\r') n--;
        insert_line(ini, ini->n, t + start, n);
        start = i + 1;
    }
    free(t);
    free(b);
    return 1;
}

static int save(const wc *file, const ini_t *ini)
{
    FILE *f = wopen(file, "wb");
    if (!f) return 0;
    if (ini->utf16) fwrite("\xFF\xFE", 1, 2, f);
    for (size_t i = 0; i < ini->n; i++)
        for (size_t j = 0; j <= ini->l[i].n + 1; j++)
        {
            wc c = j < ini->l[i].n ? ini->l[i].s[j] : j == ini->l[i].n ? '\r' : '\n';
            if (ini->utf16) { fputc(c & 0xFF, f); fputc(c >> 8, f); }
            else fputc(c > 0xFF ? '?' : c, f);
        }
    return fclose(f) == 0;
}

static int is_space(wc c) { return c == ' ' || c == '\t'; }
static wc fold(wc c) { return (c >= 'A' && c <= 'Z') || (c >= 0xC0 && c <= 0xDE && c != 0xD7) ? c + 32 : c; }

static int same(const wc *a, size_t an, const wc *b, size_t bn)
{
    if (an != bn) return 0;
    for (size_t i = 0; i < an; i++) if (fold(a[i]) != fold(b[i])) return 0;
    return 1;
}

static void trim(const wc **s, size_t *n)
{
    while (*n && is_space(**s)) { (*s)++; (*n)--; }
    while (*n && is_space((*s)[*n - 1])) (*n)--;
}

/* "[name]" lines */
static int section_of(const line_t *l, const wc **name, size_t *n)
{
    const wc *s = l->s;
    size_t len = l->n, e = 1;
    trim(&s, &len);
    if (!len || s[0] != '[') return 0;
    while (e < len && s[e] != ']') e++;
    *name = s + 1;
    *n = e - 1;
    trim(name, n);
    return 1;
}

/* "key=value" lines; ';' starts a comment */
static int key_of(const line_t *l, const wc **key, size_t *kn, const wc **val, size_t *vn)
{
    const wc *s = l->s;
    size_t len = l->n, e = 0;
    trim(&s, &len);
    if (!len || s[0] == ';' || s[0] == '[') return 0;
    while (e < len && s[e] != '=') e++;
    if (e == len) return 0;
    *key = s; *kn = e; trim(key, kn);
    *val = s + e + 1; *vn = len - e - 1; trim(val, vn);
    return 1;
}

/* Header line h and the end (next header or end of file) of the section named app. */
static int find_section(const ini_t *ini, const wc *app, size_t *h, size_t *end)
{
    const wc *name;
    size_t n;
    for (*h = 0; *h < ini->n; (*h)++)
        if (section_of(&ini->l[*h], &name, &n) && same(name, n, app, wlen(app))) break;
    if (*h == ini->n) return 0;
    for (*end = *h + 1; *end < ini->n && !section_of(&ini->l[*end], &name, &n); (*end)++) {}
    return 1;
}

static int find_key(const ini_t *ini, size_t h, size_t end, const wc *key, size_t *k, const wc **val, size_t *vn)
{
    const wc *name, *v;
    size_t n, m;
    for (*k = h + 1; *k < end; (*k)++)
        if (key_of(&ini->l[*k], &name, &n, &v, &m) && same(name, n, key, wlen(key)))
        {
            *val = v;
            *vn = m;
            return 1;
        }
    return 0;
}

uint32_t GetPrivateProfileStringW(const wc *app, const wc *key, const wc *def, wc *buf, uint32_t size, const wc *file)
{
    ini_t ini;
    size_t h, end, k, vn, ln = 0, n;
    const wc *v, *name;
    uint32_t r = 0;
    load(file, &ini);
    if (!app || !key)
    {
        /* NULL section: the section names; NULL key: the key names of the section */
        wc *list = malloc(sizeof(wc));
        int found = app && find_section(&ini, app, &h, &end);
        for (size_t i = app ? h + 1 : 0; i < (app ? (found ? end : 0) : ini.n); i++)
        {
            if (app ? !key_of(&ini.l[i], &name, &n, &v, &vn) : !section_of(&ini.l[i], &name, &n)) continue;
            list = realloc(list, (ln + n + 2) * sizeof(wc));
            memcpy(list + ln, name, n * sizeof(wc));
            list[ln += n] = 0;
            ln++;
        }
        if (size >= 2)
        {
            r = ln + 1 <= size ? ln : size - 2;
            memcpy(buf, list, r * sizeof(wc));
            buf[r] = 0;
            buf[r + 1 < size ? r + 1 : r] = 0;
        }
        else if (size) buf[0] = 0;
        free(list);
    }
    else if (size)
    {
        v = def ? def : (const wc *)u"";
        vn = wlen(v);
        while (vn && v[vn - 1] == ' ') vn--;
        if (find_section(&ini, app, &h, &end) && find_key(&ini, h, end, key, &k, &v, &vn) && vn >= 2 && v[0] == '"' && v[vn - 1] == '"')
        {
            v++;
            vn -= 2;
        }
        r = vn < size ? vn : size - 1;
        memcpy(buf, v, r * sizeof(wc));
        buf[r] = 0;
    }
    free_ini(&ini);
    return r;
}

uint32_t GetPrivateProfileSectionNamesW(wc *buf, uint32_t size, const wc *file)
{
    return GetPrivateProfileStringW(NULL, NULL, NULL, buf, size, file);
}

int32_t WritePrivateProfileStringW(const wc *app, const wc *key, const wc *val, const wc *file)
{
    ini_t ini;
    size_t h, end, k, vn;
    const wc *v, *name;
    int changed = 0, ok = 1;
    if (!app) return 0;
    load(file, &ini);
    int found = find_section(&ini, app, &h, &end);
    if (!key)
    {
        if ((changed = found)) remove_lines(&ini, h, end);
    }
    else if (!val)
    {
        if ((changed = found && find_key(&ini, h, end, key, &k, &v, &vn))) remove_lines(&ini, k, k + 1);
    }
    else
    {
        size_t kn = wlen(key), n = wlen(val), an = wlen(app);
        wc *line = malloc((kn + n + an + 3) * sizeof(wc));
        if (!found)
        {
            if (ini.n && ini.l[ini.n - 1].n) insert_line(&ini, ini.n, line, 0);
            line[0] = '[';
            memcpy(line + 1, app, an * sizeof(wc));
            line[an + 1] = ']';
            insert_line(&ini, ini.n, line, an + 2);
            h = ini.n - 1;
            end = ini.n;
        }
        memcpy(line, key, kn * sizeof(wc));
        line[kn] = '=';
        memcpy(line + kn + 1, val, n * sizeof(wc));
        if (find_key(&ini, h, end, key, &k, &v, &vn))
        {
            remove_lines(&ini, k, k + 1);
        }
        else
        {
            /* a new key goes after the last key of the section (or its header) */
            for (k = h + 1, end = h + 1; end < ini.n && !section_of(&ini.l[end], &name, &vn); end++)
                if (key_of(&ini.l[end], &name, &vn, &v, &n)) k = end + 1;
            n = wlen(val);
        }
        insert_line(&ini, k, line, kn + 1 + n);
        free(line);
        changed = 1;
    }
    if (changed) ok = save(file, &ini);
    free_ini(&ini);
    return ok;
}

/* FORMAT_MESSAGE_FROM_SYSTEM only: the text is computed from the code (HRESULT parts or the Win32 number). */
uint32_t FormatMessageW(uint32_t flags, const void *source, uint32_t id, uint32_t lang, wc *buf, uint32_t size, void *args)
{
    char msg[96];
    int n;
    if (!(flags & 0x1000) || (flags & 0x100) || !buf) return 0;
    if (id & 0x80000000u)
        n = snprintf(msg, sizeof msg, "HRESULT 0x%08X: facility %u, code %u.\r\n", id, id >> 16 & 0x7FF, id & 0xFFFF);
    else
        n = snprintf(msg, sizeof msg, "Win32 error %u (0x%08X).\r\n", id, id);
    if ((uint32_t)n >= size) return 0;
    for (int i = 0; i <= n; i++) buf[i] = (unsigned char)msg[i];
    return n;
}
