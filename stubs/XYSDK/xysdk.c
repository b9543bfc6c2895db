/* Stand-in for XYSDK.dll, the native iPhone SDK that 021_IDBTool calls (not served). Backend.csproj
 * builds it with gcc into libXYSDK.so beside the outputs, which Mono finds for DllImport("XYSDK.dll").
 *
 * It plays one iPhone whose state is a text file, read and written on every call: $XYSDK_STATE,
 * else XYSDK.state beside this library. One "tag {json}" a line ('#' lines are comments):
 *   device {...}    the phone is plugged in while this line is there (fields of the connect callback);
 *                   "devicetrust":true when the phone trusts this computer (SDK_Auth fails without it)
 *   detail {...}    fields of SDK_GetDeviceDetailInfo
 *   capacity {...}  fields of SDK_GetDeviceCapacity (appcount and addresscount are counted here)
 *   app {...}       one installed app (fields of SDK_GetAppList): SDK_InstallApp* add, SDK_UninstallApp removes
 *   contact {...}   one contact (fields of SDK_GetContactData); AddressList.exe backs them up and restores them
 * Files uploaded to the phone go under "<state file>.media". An .ipa is read for its
 * Payload/<name>.app/Info.plist (XML plists only). After InitXYSDK a thread watches the device line
 * and reports connect (256, 257) and disconnect (258). Every answer goes to the caller's callback as
 * NUL-terminated UTF-8 JSON before the call returns. Exports that nothing calls are left out.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <pthread.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>
#include <zlib.h>

typedef int (*callback_t)(const char *json, int len, int n);

#define ERR_DEVICETRUST 0x01000000
#define ERR_DEVICECONNECT 0x01000001
#define ERR_DETAILINFO 0x01000003
#define ERR_CAPACITY 0x01000005
#define ERR_OPENIPA 0x04000004
#define ERR_DECODEIPA 0x04000005
#define ERR_UNINSTALLAPP 0x0400000A

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static callback_t device_cb;
static pthread_t watcher;
static volatile int running;
static int connect_id; /* 0 while no phone is connected */
static int connect_count;

/* ---------- state file ---------- */
typedef struct { char **lines; int count; } state_t;

static void state_path(char *out, size_t n)
{
    const char *env = getenv("XYSDK_STATE");
    Dl_info info;
    if (env && *env)
        snprintf(out, n, "%s", env);
    else if (dladdr((void *)state_path, &info) && info.dli_fname && strrchr(info.dli_fname, '/'))
        snprintf(out, n, "%.*sXYSDK.state", (int)(strrchr(info.dli_fname, '/') - info.dli_fname + 1), info.dli_fname);
    else
        snprintf(out, n, "XYSDK.state");
}

static void state_load(state_t *st)
{
    char path[4096], *buf = NULL;
    size_t cap = 0;
    ssize_t len;
    FILE *f;
    state_path(path, sizeof path);
    st->lines = NULL;
    st->count = 0;
    if (!(f = fopen(path, "r")))
        return;
    while ((len = getline(&buf, &cap, f)) >= 0) {
        while (len > 0 && (buf[len - 1] == '\n' || buf[len - 1] == '\r'))
            buf[--len] = 0;
        st->lines = realloc(st->lines, (st->count + 1) * sizeof(char *));
        st->lines[st->count++] = strdup(buf);
    }
    free(buf);
    fclose(f);
}

static void state_save(state_t *st)
{
    char path[4096], tmp[4200];
    FILE *f;
    state_path(path, sizeof path);
    snprintf(tmp, sizeof tmp, "%s.tmp", path);
    if (!(f = fopen(tmp, "w")))
        return;
    for (int i = 0; i < st->count; i++)
        if (st->lines[i])
            fprintf(f, "%s\n", st->lines[i]);
    fclose(f);
    rename(tmp, path);
}

static void state_free(state_t *st)
{
    for (int i = 0; i < st->count; i++)
        free(st->lines[i]);
    free(st->lines);
}

/* The json of a "tag json" line, or NULL. */
static const char *tagged(const char *line, const char *tag)
{
    size_t n = strlen(tag);
    return line && strncmp(line, tag, n) == 0 && line[n] == ' ' ? line + n + 1 : NULL;
}

static const char *state_find(state_t *st, const char *tag)
{
    for (int i = 0; i < st->count; i++)
        if (tagged(st->lines[i], tag))
            return tagged(st->lines[i], tag);
    return NULL;
}

static int state_countof(state_t *st, const char *tag)
{
    int n = 0;
    for (int i = 0; i < st->count; i++)
        n += tagged(st->lines[i], tag) != NULL;
    return n;
}

/* ---------- JSON ---------- */
/* The string value of "key" in a JSON text, unescaped; 0 when there is none. */
static int json_str(const char *json, const char *key, char *out, size_t n)
{
    size_t kl = strlen(key), o = 0;
    for (const char *p = json; p && (p = strchr(p, '"')); p++) {
        const char *q = p + kl + 2;
        if (strncmp(p + 1, key, kl) || p[kl + 1] != '"')
            continue;
        while (*q == ' ')
            q++;
        if (*q++ != ':')
            continue;
        while (*q == ' ')
            q++;
        if (*q != '"')
            return 0;
        for (q++; *q && *q != '"' && o + 4 < n; q++) {
            unsigned u = (unsigned char)*q;
            if (u == '\\') {
                u = (unsigned char)*++q;
                if (u == 'n') u = '\n';
                else if (u == 't') u = '\t';
                else if (u == 'r') u = '\r';
                else if (u == 'b') u = '\b';
                else if (u == 'f') u = '\f';
                else if (u == 'u' && sscanf(q + 1, "%4x", &u) == 1) {
                    q += 4;
                    if (u >= 0x800) {
                        out[o++] = 0xE0 | u >> 12;
                        out[o++] = 0x80 | (u >> 6 & 0x3F);
                        u = 0x80 | (u & 0x3F);
                    } else if (u >= 0x80) {
                        out[o++] = 0xC0 | u >> 6;
                        u = 0x80 | (u & 0x3F);
                    }
                }
            }
            out[o++] = (char)u;
        }
        out[o] = 0;
        return 1;
    }
    return 0;
}

/* Whether "key" is true in a JSON text. */
static int json_true(const char *json, const char *key)
{
    char pat[128];
    const char *p;
    snprintf(pat, sizeof pat, "\"%s\"", key);
    if (!json || !(p = strstr(json, pat)))
        return 0;
    for (p += strlen(pat); *p == ' ' || *p == ':'; p++)
        ;
    return strncmp(p, "true", 4) == 0;
}

static void put_str(FILE *f, const char *s)
{
    fputc('"', f);
    for (; *s; s++) {
        unsigned char c = *s;
        if (c == '"' || c == '\\')
            fprintf(f, "\\%c", c);
        else if (c < 0x20)
            fprintf(f, "\\u%04x", c);
        else
            fputc(c, f);
    }
    fputc('"', f);
}

/* Writes ",<members>" of a JSON object text, nothing when it has none. */
static void put_members(FILE *f, const char *obj)
{
    const char *b = obj ? strchr(obj, '{') : NULL, *e = obj ? strrchr(obj, '}') : NULL;
    if (!b || !e || e <= b)
        return;
    for (b++; b < e && strchr(" \t", *b); b++)
        ;
    if (b < e)
        fprintf(f, ",%.*s", (int)(e - b), b);
}

/* ---------- answers ---------- */
typedef struct { char *msgs[8]; int n; } out_t;

static void add(out_t *o, const char *fmt, ...)
{
    va_list ap;
    va_start(ap, fmt);
    if (o->n < 8 && vasprintf(&o->msgs[o->n], fmt, ap) >= 0)
        o->n++;
    va_end(ap);
}

static void add_error(out_t *o, int type, int err)
{
    add(o, "{\"callbacktype\":%d,\"sdkerrcode\":%d,\"sdkexterrcode\":0,\"isover\":true}", type, err);
}

/* Starts building a message: the caller writes into the returned stream, and end_msg adds it. */
static FILE *begin_msg(char **buf, size_t *len, int type)
{
    FILE *f = open_memstream(buf, len);
    fprintf(f, "{\"callbacktype\":%d,\"sdkerrcode\":0,\"sdkexterrcode\":0,\"deviceconnectid\":\"%d\"", type, connect_id);
    return f;
}

static void end_msg(out_t *o, FILE *f, char **buf, const char *tail)
{
    fprintf(f, "%s}", tail);
    fclose(f);
    if (o->n < 8)
        o->msgs[o->n++] = *buf;
    else
        free(*buf);
}

static void send_all(out_t *o, callback_t cb)
{
    for (int i = 0; i < o->n; i++) {
        if (cb)
            cb(o->msgs[i], (int)strlen(o->msgs[i]), 0);
        free(o->msgs[i]);
    }
    o->n = 0;
}

/* A call: copies the request, takes the lock, loads the state and checks the connection id. */
typedef struct { char *req; state_t st; out_t out; } call_t;

static int call_begin(call_t *c, const unsigned char *in, int len, int type)
{
    char id[64] = "", want[32];
    memset(c, 0, sizeof *c);
    c->req = calloc(len > 0 ? len + 1 : 1, 1);
    if (in && len > 0)
        memcpy(c->req, in, len);
    pthread_mutex_lock(&lock);
    state_load(&c->st);
    snprintf(want, sizeof want, "%d", connect_id);
    if (connect_id && json_str(c->req, "deviceconnectid", id, sizeof id) && strcmp(id, want) == 0)
        return 1;
    add_error(&c->out, type, ERR_DEVICECONNECT);
    return 0;
}

static int call_end(call_t *c, callback_t cb)
{
    state_free(&c->st);
    pthread_mutex_unlock(&lock);
    free(c->req);
    send_all(&c->out, cb);
    return 0;
}

/* ---------- .ipa ---------- */
static unsigned rd16(const unsigned char *p) { return p[0] | p[1] << 8; }
static unsigned rd32(const unsigned char *p) { return rd16(p) | (unsigned)rd16(p + 2) << 16; }

static int is_info_plist(const char *name, unsigned len)
{
    const char *end = name + len - strlen(".app/Info.plist");
    if (len <= strlen("Payload/.app/Info.plist") || strncmp(name, "Payload/", 8) || strncmp(end, ".app/Info.plist", 15))
        return 0;
    return memchr(name + 8, '/', end - name - 8) == NULL;
}

/* The app's Info.plist in an .ipa (a zip), NUL-terminated; NULL with *err set when there is none. */
static char *ipa_info_plist(const char *path, int *err)
{
    FILE *f = fopen(path, "rb");
    unsigned char *zip;
    char *plist = NULL;
    long size, eocd;
    if (!f) {
        *err = ERR_OPENIPA;
        return NULL;
    }
    fseek(f, 0, SEEK_END);
    size = ftell(f);
    fseek(f, 0, SEEK_SET);
    zip = malloc(size > 0 ? size : 1);
    size = (long)fread(zip, 1, size > 0 ? size : 0, f);
    fclose(f);
    for (eocd = size - 22; eocd >= 0 && rd32(zip + eocd) != 0x06054b50; eocd--)
        ;
    if (eocd >= 0) {
        unsigned long off = rd32(zip + eocd + 16);
        for (unsigned i = 0, count = rd16(zip + eocd + 10); i < count && off + 46 <= (unsigned long)size && rd32(zip + off) == 0x02014b50; i++) {
            unsigned method = rd16(zip + off + 10), csize = rd32(zip + off + 20), usize = rd32(zip + off + 24);
            unsigned nlen = rd16(zip + off + 28), loff = rd32(zip + off + 42);
            /* Zip64: sizes and offset marked 0xFFFFFFFF stand in the extra field 0x0001, in this order. */
            for (const unsigned char *x = zip + off + 46 + nlen, *xe = x + rd16(zip + off + 30); x + 4 <= xe; x += 4 + rd16(x + 2)) {
                const unsigned char *v = x + 4;
                if (rd16(x) != 1)
                    continue;
                if (usize == 0xFFFFFFFF && v + 8 <= xe)
                    usize = rd32(v), v += 8;
                if (csize == 0xFFFFFFFF && v + 8 <= xe)
                    csize = rd32(v), v += 8;
                if (loff == 0xFFFFFFFF && v + 8 <= xe)
                    loff = rd32(v);
            }
            if (is_info_plist((const char *)zip + off + 46, nlen) && loff + 30 <= (unsigned long)size) {
                unsigned long data = loff + 30 + rd16(zip + loff + 26) + rd16(zip + loff + 28);
                z_stream z;
                if (data + csize > (unsigned long)size)
                    break;
                plist = calloc(usize + 1, 1);
                memset(&z, 0, sizeof z);
                if (method == 0 && csize == usize)
                    memcpy(plist, zip + data, usize);
                else if (method == 8 && inflateInit2(&z, -15) == Z_OK) {
                    z.next_in = zip + data;
                    z.avail_in = csize;
                    z.next_out = (Bytef *)plist;
                    z.avail_out = usize;
                    if (inflate(&z, Z_FINISH) != Z_STREAM_END) {
                        free(plist);
                        plist = NULL;
                    }
                    inflateEnd(&z);
                } else {
                    free(plist);
                    plist = NULL;
                }
                break;
            }
            off += 46 + nlen + rd16(zip + off + 30) + rd16(zip + off + 32);
        }
    }
    free(zip);
    *err = plist ? 0 : ERR_DECODEIPA;
    return plist;
}

/* The <string> after <key>key</key> in an XML plist, entities decoded. */
static int plist_str(const char *plist, const char *key, char *out, size_t n)
{
    static const char *ents[][2] = { { "&amp;", "&" }, { "&lt;", "<" }, { "&gt;", ">" }, { "&quot;", "\"" }, { "&apos;", "'" } };
    char pat[128];
    const char *p, *e;
    size_t o = 0;
    snprintf(pat, sizeof pat, "<key>%s</key>", key);
    if (!(p = strstr(plist, pat)))
        return 0;
    for (p += strlen(pat); *p && strchr(" \t\r\n", *p); p++)
        ;
    if (strncmp(p, "<string>", 8) || !(e = strstr(p += 8, "</string>")))
        return 0;
    while (p < e && o + 1 < n) {
        int i = 0;
        while (i < 5 && (*p != '&' || strncmp(p, ents[i][0], strlen(ents[i][0]))))
            i++;
        if (i < 5) {
            out[o++] = ents[i][1][0];
            p += strlen(ents[i][0]);
        } else
            out[o++] = *p++;
    }
    out[o] = 0;
    return 1;
}

/* The app list entry for an .ipa: malloc'd JSON object, NULL with *err set when it can't be read. */
static char *ipa_app(const char *path, int *err)
{
    static const char *fields[][2] = { { "appbundleid", "CFBundleIdentifier" }, { "appname", "CFBundleName" },
        { "appshowname", "CFBundleDisplayName" }, { "appbundleversion", "CFBundleVersion" },
        { "appbundleshortversion", "CFBundleShortVersionString" }, { "appiosversion", "MinimumOSVersion" },
        { "appexcu", "CFBundleExecutable" } };
    char *plist = ipa_info_plist(path, err), *buf = NULL, value[1024];
    size_t len;
    FILE *f;
    if (!plist)
        return NULL;
    if (!plist_str(plist, "CFBundleIdentifier", value, sizeof value)) {
        free(plist);
        *err = ERR_DECODEIPA;
        return NULL;
    }
    f = open_memstream(&buf, &len);
    fprintf(f, "{\"appisxyzs\":false,\"appxyzszb\":false");
    for (int i = 0; i < 7; i++)
        if (plist_str(plist, fields[i][1], value, sizeof value)) {
            fprintf(f, ",\"%s\":", fields[i][0]);
            put_str(f, value);
        }
    fputc('}', f);
    fclose(f);
    free(plist);
    return buf;
}

static int find_app(state_t *st, const char *bundle_id)
{
    char id[1024];
    for (int i = 0; i < st->count; i++)
        if (tagged(st->lines[i], "app") && json_str(tagged(st->lines[i], "app"), "appbundleid", id, sizeof id) && strcmp(id, bundle_id) == 0)
            return i;
    return -1;
}

/* Installs (or replaces) the app and saves the state. */
static void install(state_t *st, const char *app)
{
    char id[1024];
    int i;
    json_str(app, "appbundleid", id, sizeof id);
    if ((i = find_app(st, id)) >= 0) {
        free(st->lines[i]);
        st->lines[i] = NULL;
    }
    st->lines = realloc(st->lines, (st->count + 1) * sizeof(char *));
    if (asprintf(&st->lines[st->count], "app %s", app) >= 0)
        st->count++;
    state_save(st);
}

static void media_path(char *out, size_t n, const char *device_path)
{
    char path[4096];
    state_path(path, sizeof path);
    snprintf(out, n, "%s.media%s", path, device_path);
}

/* ---------- exports ---------- */
#define API(name) int name(const unsigned char *in, int len, char *out, int out_len, callback_t cb)

/* Device callbacks go out on this one watcher thread, which runs until UnInitXYSDK. */
static void *watch(void *arg)
{
    out_t o = { { 0 }, 0 };
    add(&o, "{\"callbacktype\":0,\"sdkerrcode\":0,\"sdkexterrcode\":0,\"isover\":true}");
    while (running) {
        state_t st;
        pthread_mutex_lock(&lock);
        state_load(&st);
        if (!connect_id && state_find(&st, "device")) {
            char *buf;
            size_t blen;
            FILE *f;
            connect_id = ++connect_count;
            add(&o, "{\"callbacktype\":256,\"sdkerrcode\":0,\"sdkexterrcode\":0,\"deviceconnectid\":\"%d\"}", connect_id);
            f = begin_msg(&buf, &blen, 257);
            put_members(f, state_find(&st, "device"));
            end_msg(&o, f, &buf, ",\"isover\":true");
        } else if (connect_id && !state_find(&st, "device")) {
            add(&o, "{\"callbacktype\":258,\"sdkerrcode\":0,\"sdkexterrcode\":0,\"deviceconnectid\":\"%d\"}", connect_id);
            connect_id = 0;
        }
        state_free(&st);
        pthread_mutex_unlock(&lock);
        send_all(&o, device_cb);
        usleep(100000);
    }
    return arg;
}

API(InitXYSDK)
{
    pthread_mutex_lock(&lock);
    device_cb = cb;
    if (!running) {
        running = 1;
        pthread_create(&watcher, NULL, watch, NULL);
    }
    pthread_mutex_unlock(&lock);
    return 0;
}

API(UnInitXYSDK)
{
    if (running) {
        running = 0;
        pthread_join(watcher, NULL);
    }
    connect_id = 0;
    return 0;
}

API(SDK_Auth)
{
    call_t c;
    if (call_begin(&c, in, len, 2562)) {
        if (!json_true(state_find(&c.st, "device"), "devicetrust"))
            add_error(&c.out, 2562, ERR_DEVICETRUST);
        else
            add(&c.out, "{\"callbacktype\":2562,\"sdkerrcode\":0,\"sdkexterrcode\":0,\"deviceconnectId\":\"%d\",\"sdkprogress\":100,\"isover\":true}", connect_id);
    }
    return call_end(&c, cb);
}

API(SDK_GetAppList)
{
    call_t c;
    if (call_begin(&c, in, len, 512)) {
        char *buf;
        size_t blen;
        FILE *f = begin_msg(&buf, &blen, 512);
        fprintf(f, ",\"isover\":true,\"applist\":[");
        for (int i = 0, n = 0; i < c.st.count; i++)
            if (tagged(c.st.lines[i], "app"))
                fprintf(f, "%s%s", n++ ? "," : "", tagged(c.st.lines[i], "app"));
        end_msg(&c.out, f, &buf, "]");
    }
    return call_end(&c, cb);
}

API(SDK_InstallApp)
{
    call_t c;
    char path[4096];
    int err = ERR_OPENIPA;
    if (call_begin(&c, in, len, 516)) {
        char *app = json_str(c.req, "appipapath", path, sizeof path) ? ipa_app(path, &err) : NULL, id[1024];
        if (!app)
            add_error(&c.out, 516, err);
        else {
            json_str(app, "appbundleid", id, sizeof id);
            for (int type = 518; type <= 519; type++)
                add(&c.out, "{\"callbacktype\":%d,\"sdkerrcode\":0,\"sdkexterrcode\":0,\"deviceconnectId\":\"%d\",\"appbundleId\":\"%s\",\"sdkprogress\":100,\"isover\":false}", type, connect_id, id);
            install(&c.st, app);
            add(&c.out, "{\"callbacktype\":516,\"sdkerrcode\":0,\"sdkexterrcode\":0,\"deviceconnectId\":\"%d\",\"appbundleId\":\"%s\",\"sdkprogress\":100,\"isover\":true}", connect_id, id);
            free(app);
        }
    }
    return call_end(&c, cb);
}

/* Copies the .ipa to the phone's /PublicStaging. */
API(SDK_UploadAppFile)
{
    call_t c;
    char path[4096], device_path[4200], target[8400];
    int err = ERR_OPENIPA;
    if (call_begin(&c, in, len, 524)) {
        char *app = json_str(c.req, "appipapath", path, sizeof path) ? ipa_app(path, &err) : NULL;
        FILE *src = app ? fopen(path, "rb") : NULL, *dst = NULL;
        if (src) {
            const char *base = strrchr(path, '/') ? strrchr(path, '/') + 1 : path;
            snprintf(device_path, sizeof device_path, "/PublicStaging/%s", base);
            media_path(target, sizeof target, "");
            mkdir(target, 0755);
            media_path(target, sizeof target, "/PublicStaging");
            mkdir(target, 0755);
            media_path(target, sizeof target, device_path);
            dst = fopen(target, "wb");
        }
        if (!dst)
            add_error(&c.out, 524, err);
        else {
            char data[65536], *buf;
            size_t n, blen;
            FILE *f;
            while ((n = fread(data, 1, sizeof data, src)) > 0)
                fwrite(data, 1, n, dst);
            fclose(dst);
            add(&c.out, "{\"callbacktype\":517,\"sdkerrcode\":0,\"sdkexterrcode\":0,\"isover\":false}");
            f = begin_msg(&buf, &blen, 524);
            put_members(f, app);
            fprintf(f, ",\"appipapath\":");
            put_str(f, path);
            fprintf(f, ",\"appipadevicepath\":");
            put_str(f, device_path);
            end_msg(&c.out, f, &buf, ",\"sdkprogress\":100,\"isover\":false");
            add(&c.out, "{\"callbacktype\":524,\"sdkerrcode\":0,\"sdkexterrcode\":0,\"sdkprogress\":100,\"isover\":true}");
        }
        if (src)
            fclose(src);
        free(app);
    }
    return call_end(&c, cb);
}

/* Installs an .ipa uploaded before, then removes it from the phone as iOS does. */
API(SDK_InstallAppByDeviceFile)
{
    call_t c;
    char device_path[4096], path[8400];
    int err = ERR_OPENIPA;
    if (call_begin(&c, in, len, 526)) {
        char *app = NULL;
        if (json_str(c.req, "appipadevicepath", device_path, sizeof device_path)) {
            media_path(path, sizeof path, device_path);
            app = ipa_app(path, &err);
        }
        if (!app)
            add_error(&c.out, 526, err);
        else {
            install(&c.st, app);
            unlink(path);
            add(&c.out, "{\"callbacktype\":526,\"sdkerrcode\":0,\"sdkexterrcode\":0,\"deviceconnectId\":\"%d\",\"isover\":true}", connect_id);
            free(app);
        }
    }
    return call_end(&c, cb);
}

API(SDK_UninstallApp)
{
    call_t c;
    char id[1024];
    if (call_begin(&c, in, len, 521)) {
        int i = json_str(c.req, "appbundleid", id, sizeof id) ? find_app(&c.st, id) : -1;
        if (i < 0)
            add_error(&c.out, 521, ERR_UNINSTALLAPP);
        else {
            char *buf;
            size_t blen;
            FILE *f;
            free(c.st.lines[i]);
            c.st.lines[i] = NULL;
            state_save(&c.st);
            f = begin_msg(&buf, &blen, 521);
            fprintf(f, ",\"appbundleid\":");
            put_str(f, id);
            end_msg(&c.out, f, &buf, ",\"isover\":true");
        }
    }
    return call_end(&c, cb);
}

API(SDK_GetDeviceDetailInfo)
{
    call_t c;
    if (call_begin(&c, in, len, 1026)) {
        if (!state_find(&c.st, "detail"))
            add_error(&c.out, 1026, ERR_DETAILINFO);
        else {
            char *buf;
            size_t blen;
            FILE *f = begin_msg(&buf, &blen, 1026);
            put_members(f, state_find(&c.st, "detail"));
            end_msg(&c.out, f, &buf, ",\"isover\":true");
        }
    }
    return call_end(&c, cb);
}

API(SDK_GetDeviceCapacity)
{
    call_t c;
    if (call_begin(&c, in, len, 1028)) {
        if (!state_find(&c.st, "capacity"))
            add_error(&c.out, 1028, ERR_CAPACITY);
        else {
            char *buf;
            size_t blen;
            FILE *f = begin_msg(&buf, &blen, 1028);
            put_members(f, state_find(&c.st, "capacity"));
            fprintf(f, ",\"appcount\":%d,\"addresscount\":%d", state_countof(&c.st, "app"), state_countof(&c.st, "contact"));
            end_msg(&c.out, f, &buf, ",\"isover\":true");
        }
    }
    return call_end(&c, cb);
}

API(SDK_GetContactData)
{
    call_t c;
    if (call_begin(&c, in, len, 2823)) {
        char *buf;
        size_t blen;
        FILE *f = begin_msg(&buf, &blen, 2823);
        fprintf(f, ",\"isover\":true,\"addressList\":[");
        for (int i = 0, n = 0; i < c.st.count; i++)
            if (tagged(c.st.lines[i], "contact"))
                fprintf(f, "%s%s", n++ ? "," : "", tagged(c.st.lines[i], "contact"));
        end_msg(&c.out, f, &buf, "]");
    }
    return call_end(&c, cb);
}

/* 052's XYSdkOrderWorker calls this after each iPhone install (InstallerWorker) to write the install
 * report plist: refused, as before. */
int SDK_WriteAppInstallPostPlist(void) { return -1; }
