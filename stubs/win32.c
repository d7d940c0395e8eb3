/*
 * Stand-in for Windows: the parts of user32.dll, dxva2.dll, powrprof.dll and kernel32.dll
 * that the program calls, built as one library (libuser32.so, libdxva2.so, libpowrprof.so,
 * and preloaded for kernel32). The monitors are a device that is not here: they are described
 * by PCT_MONITORS ("x,y,w,h,mode;..." with mode ddc, noddc, nostandby or refuse; default two
 * DDC monitors side by side) and keep their brightness and power in this process. Every action
 * that Windows would take is written as one line to $PCT_HOST/host.log.
 */
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

typedef int BOOL;
typedef uint16_t WCHAR;
typedef struct { int left, top, right, bottom; } RECT;
typedef struct { int cbSize; RECT rcMonitor, rcWork; uint32_t dwFlags; WCHAR szDevice[32]; } MONITORINFOEX;
typedef struct { void *handle; WCHAR description[128]; } PHYSICAL_MONITOR;
typedef BOOL (*MonitorEnumProc)(void *hmon, void *hdc, RECT *rect, intptr_t data);

#define MAXMON 8
#define HMON_BASE 0x10000
#define PHYS_BASE 0x20000
#define TRAY_HWND ((void *)0x30001)

static struct { RECT r; char mode[16]; uint32_t bright, max, power; } mons[MAXMON];
static int nmons = -1;
static char loaded[512];

static void host_log(const char *fmt, ...)
{
    const char *dir = getenv("PCT_HOST");
    char path[1024];
    snprintf(path, sizeof path, "%s/host.log", dir && *dir ? dir : ".");
    FILE *f = fopen(path, "a");
    if (!f) return;
    time_t t = time(NULL);
    char ts[32];
    strftime(ts, sizeof ts, "%Y-%m-%d %H:%M:%S", localtime(&t));
    fprintf(f, "%s ", ts);
    va_list ap;
    va_start(ap, fmt);
    vfprintf(f, fmt, ap);
    va_end(ap);
    fputc('\n', f);
    fclose(f);
}

/* Reads the monitor layout again whenever PCT_MONITORS changes. */
static void load_monitors(void)
{
    const char *cfg = getenv("PCT_MONITORS");
    if (!cfg || !*cfg) cfg = "0,0,1920,1080,ddc;1920,0,1920,1080,ddc";
    if (nmons >= 0 && strcmp(cfg, loaded) == 0) return;
    snprintf(loaded, sizeof loaded, "%s", cfg);
    nmons = 0;
    const char *p = cfg;
    while (*p && nmons < MAXMON) {
        int x, y, w, h, n = 0;
        char mode[16] = "ddc";
        if (sscanf(p, "%d,%d,%d,%d%n", &x, &y, &w, &h, &n) < 4) break;
        p += n;
        if (*p == ',') { sscanf(p + 1, "%15[^;]", mode); p += 1 + strlen(mode); }
        mons[nmons].r = (RECT){ x, y, x + w, y + h };
        snprintf(mons[nmons].mode, sizeof mons[nmons].mode, "%s", mode);
        mons[nmons].bright = 50;
        mons[nmons].max = 100;
        mons[nmons].power = 1;
        nmons++;
        if (*p == ';') p++;
    }
}

static int mon_index(void *h, int base)
{
    load_monitors();
    intptr_t i = (intptr_t)h - base - 1;
    return (i >= 0 && i < nmons) ? (int)i : -1;
}

static void put_wide(WCHAR *dst, int size, const char *src)
{
    int i = 0;
    for (; src[i] && i < size - 1; i++) dst[i] = (unsigned char)src[i];
    dst[i] = 0;
}

/* ---------------- user32: monitors ---------------- */

BOOL EnumDisplayMonitors(void *hdc, RECT *clip, MonitorEnumProc proc, intptr_t data)
{
    (void)clip;
    load_monitors();
    for (int i = 0; i < nmons; i++)
        if (!proc((void *)(intptr_t)(HMON_BASE + i + 1), hdc, &mons[i].r, data)) break;
    return 1;
}

BOOL GetMonitorInfo(void *hmon, MONITORINFOEX *mi)
{
    int i = mon_index(hmon, HMON_BASE);
    if (i < 0) return 0;
    char dev[32];
    snprintf(dev, sizeof dev, "\\\\.\\DISPLAY%d", i + 1);
    mi->rcMonitor = mons[i].r;
    mi->rcWork = mons[i].r;
    if (i == 0) mi->rcWork.bottom -= 40;
    mi->dwFlags = i == 0 ? 1 : 0;
    put_wide(mi->szDevice, 32, dev);
    return 1;
}

void *SendMessageTimeout(void *hwnd, uint32_t msg, intptr_t wparam, intptr_t lparam, uint32_t flags, uint32_t timeout, intptr_t *result)
{
    (void)flags; (void)timeout;
    if (result) *result = 0;
    if ((intptr_t)hwnd == 0xFFFF && msg == 0x0112 && wparam == 0xF170 && lparam == 2) {
        load_monitors();
        for (int i = 0; i < nmons; i++) mons[i].power = 5;
        host_log("monitors all off");
    }
    return (void *)1;
}

/* ---------------- user32: the shell ---------------- */

void *FindWindow(const WCHAR *cls, const WCHAR *title)
{
    (void)title;
    const char *want = "Shell_TrayWnd";
    for (int i = 0; cls && want[i]; i++) if (cls[i] != (WCHAR)want[i]) return NULL;
    return cls ? TRAY_HWND : NULL;
}

/* The taskbar runs 40 px high along the bottom of the primary monitor. */
BOOL GetWindowRect(void *hwnd, RECT *r)
{
    load_monitors();
    if (hwnd != TRAY_HWND || nmons == 0) return 0;
    *r = mons[0].r;
    r->top = r->bottom - 40;
    return 1;
}

BOOL SetForegroundWindow(void *hwnd) { host_log("foreground window %p", hwnd); return 1; }
BOOL ReleaseCapture(void) { host_log("release capture"); return 1; }
intptr_t SendMessage(void *hwnd, int msg, intptr_t wparam, intptr_t lparam)
{
    host_log("message %p 0x%x %ld %ld", hwnd, msg, (long)wparam, (long)lparam);
    return 0;
}

/* ---------------- user32: shutdown block reason ---------------- */

BOOL ShutdownBlockReasonCreate(void *hwnd, const WCHAR *reason)
{
    char buf[512];
    int n = 0;
    for (int i = 0; reason && reason[i] && n < (int)sizeof buf - 4; i++) {
        WCHAR c = reason[i];
        if (c < 0x80) buf[n++] = (char)c;
        else if (c < 0x800) { buf[n++] = (char)(0xC0 | (c >> 6)); buf[n++] = (char)(0x80 | (c & 0x3F)); }
        else { buf[n++] = (char)(0xE0 | (c >> 12)); buf[n++] = (char)(0x80 | ((c >> 6) & 0x3F)); buf[n++] = (char)(0x80 | (c & 0x3F)); }
    }
    buf[n] = 0;
    host_log("shutdown block reason %p: %s", hwnd, buf);
    return 1;
}

BOOL ShutdownBlockReasonDestroy(void *hwnd) { host_log("shutdown block reason destroyed %p", hwnd); return 1; }

/* ---------------- dxva2: DDC/CI ---------------- */

BOOL GetNumberOfPhysicalMonitorsFromHMONITOR(void *hmon, uint32_t *count)
{
    int i = mon_index(hmon, HMON_BASE);
    if (i < 0) return 0;
    *count = strcmp(mons[i].mode, "noddc") == 0 ? 0 : 1;
    return 1;
}

BOOL GetPhysicalMonitorsFromHMONITOR(void *hmon, uint32_t count, PHYSICAL_MONITOR *arr)
{
    int i = mon_index(hmon, HMON_BASE);
    if (i < 0 || count < 1 || strcmp(mons[i].mode, "noddc") == 0) return 0;
    char desc[64];
    snprintf(desc, sizeof desc, "Stand-in Monitor %d", i + 1);
    arr[0].handle = (void *)(intptr_t)(PHYS_BASE + i + 1);
    put_wide(arr[0].description, 128, desc);
    return 1;
}

BOOL SetVCPFeature(void *phys, uint8_t code, uint32_t value)
{
    int i = mon_index(phys, PHYS_BASE);
    if (i < 0) return 0;
    if (code == 0x10) {
        mons[i].bright = value > mons[i].max ? mons[i].max : value;
        host_log("monitor %d brightness %u", i + 1, mons[i].bright);
        return 1;
    }
    if (code == 0xD6) {
        if (strcmp(mons[i].mode, "refuse") == 0 || (value == 4 && strcmp(mons[i].mode, "nostandby") == 0)) {
            host_log("monitor %d refused power %u", i + 1, value);
            return 0;
        }
        mons[i].power = value;
        host_log("monitor %d power %s", i + 1, value == 1 ? "on" : value == 4 ? "standby" : value == 5 ? "off" : "other");
        return 1;
    }
    return 0;
}

BOOL GetVCPFeatureAndVCPFeatureReply(void *phys, uint8_t code, void *type, uint32_t *cur, uint32_t *max)
{
    (void)type;
    int i = mon_index(phys, PHYS_BASE);
    if (i < 0 || code != 0x10) return 0;
    *cur = mons[i].bright;
    *max = mons[i].max;
    return 1;
}

/* ---------------- powrprof ---------------- */

BOOL SetSuspendState(BOOL hibernate, BOOL force, BOOL disableWake)
{
    host_log("suspend hibernate=%d force=%d disablewake=%d", hibernate != 0, force != 0, disableWake != 0);
    return 1;
}

/* SYSTEM_POWER_CAPABILITIES: the third BOOLEAN is LidPresent (PCT_LID, default 1). */
BOOL GetPwrCapabilities(uint8_t *caps)
{
    const char *lid = getenv("PCT_LID");
    memset(caps, 0, 76);
    caps[0] = 1;
    caps[2] = !(lid && strcmp(lid, "0") == 0);
    return 1;
}

/* ---------------- kernel32 ---------------- */

static uint32_t exec_state = 0x80000000u;

uint32_t SetThreadExecutionState(uint32_t flags)
{
    uint32_t prev = exec_state;
    if (flags & 0x80000000u) exec_state = flags;
    host_log("execution state 0x%08x", flags);
    return prev;
}
