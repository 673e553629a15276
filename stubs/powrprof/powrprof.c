/*
 * Stand-in for the Windows power-profile API (powrprof.dll), built as libpowrprof.so.
 *
 * Only the functions that MellaLio's PwrProf declares and XPPowerAdapter calls are here:
 * EnumPwrSchemes, WritePwrScheme, DeletePwrScheme, SetActivePwrScheme, GetActivePwrScheme,
 * ReadGlobalPwrPolicy and WriteGlobalPwrPolicy. Instead of the registry, the power schemes
 * (index, name, description, POWER_POLICY), the active scheme index and the GLOBAL_POWER_POLICY
 * are kept in one text file, named by the environment variable MELLALIO_POWER (default
 * $TMPDIR/mellalio-power.txt, or /tmp/mellalio-power.txt). A new store starts with the built-in
 * schemes of Windows XP, "Home/Office Desk" active. Strings are UTF-16 (WCHAR), as on Windows.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

typedef uint8_t BOOLEAN;
typedef uint16_t WCHAR;
typedef uint32_t ULONG;
typedef uint32_t UINT;
typedef intptr_t LPARAM;

/* Structures laid out as the Win32 API documents them (winnt.h, powrprof.h). */
typedef struct { int32_t Action; ULONG Flags; ULONG EventCode; } POWER_ACTION_POLICY;

typedef struct {
    ULONG Revision;
    POWER_ACTION_POLICY IdleAc, IdleDc;
    ULONG IdleTimeoutAc, IdleTimeoutDc;
    uint8_t IdleSensitivityAc, IdleSensitivityDc, ThrottlePolicyAc, ThrottlePolicyDc;
    int32_t MaxSleepAc, MaxSleepDc;
    ULONG Reserved[2];
    ULONG VideoTimeoutAc, VideoTimeoutDc, SpindownTimeoutAc, SpindownTimeoutDc;
    BOOLEAN OptimizeForPowerAc, OptimizeForPowerDc;
    uint8_t FanThrottleToleranceAc, FanThrottleToleranceDc, ForcedThrottleAc, ForcedThrottleDc;
} USER_POWER_POLICY;

typedef struct {
    ULONG Revision;
    int32_t MinSleepAc, MinSleepDc, ReducedLatencySleepAc, ReducedLatencySleepDc;
    ULONG DozeTimeoutAc, DozeTimeoutDc, DozeS4TimeoutAc, DozeS4TimeoutDc;
    uint8_t MinThrottleAc, MinThrottleDc, pad1[2];
    POWER_ACTION_POLICY OverThrottledAc, OverThrottledDc;
} MACHINE_POWER_POLICY;

typedef struct { USER_POWER_POLICY user; MACHINE_POWER_POLICY mach; } POWER_POLICY;

typedef struct {
    BOOLEAN Enable; uint8_t Spare[3]; ULONG BatteryLevel;
    POWER_ACTION_POLICY PowerPolicy; int32_t MinSystemState;
} SYSTEM_POWER_LEVEL;

typedef struct {
    ULONG Revision;
    POWER_ACTION_POLICY PowerButtonAc, PowerButtonDc, SleepButtonAc, SleepButtonDc, LidCloseAc, LidCloseDc;
    SYSTEM_POWER_LEVEL DischargePolicy[4];
    ULONG GlobalFlags;
} GLOBAL_USER_POWER_POLICY;

typedef struct {
    ULONG Revision; int32_t LidOpenWakeAc, LidOpenWakeDc; ULONG BroadcastCapacityResolution;
} GLOBAL_MACHINE_POWER_POLICY;

typedef struct { GLOBAL_USER_POWER_POLICY user; GLOBAL_MACHINE_POWER_POLICY mach; } GLOBAL_POWER_POLICY;

typedef BOOLEAN (*PWRSCHEMESENUMPROC)(UINT Index, ULONG NameSize, WCHAR *Name, ULONG DescriptionSize,
    WCHAR *Description, POWER_POLICY *Policy, LPARAM lParam);

#define MAX_SCHEMES 64
#define MAX_TEXT 256

typedef struct { UINT index; char name[MAX_TEXT]; char desc[MAX_TEXT]; POWER_POLICY policy; } SCHEME;

typedef struct {
    UINT active;
    GLOBAL_POWER_POLICY global;
    int count;
    SCHEME schemes[MAX_SCHEMES];
} STORE;

static void store_path(char *buf, size_t size)
{
    const char *p = getenv("MELLALIO_POWER");
    const char *tmp = getenv("TMPDIR");
    if (p && *p) snprintf(buf, size, "%s", p);
    else snprintf(buf, size, "%s/mellalio-power.txt", tmp && *tmp ? tmp : "/tmp");
}

/* A built-in scheme: sleep, monitor, disk and hibernate timeouts in seconds (0 = never). */
static void add_builtin(STORE *s, const char *name, const char *desc,
    ULONG idleAc, ULONG idleDc, ULONG videoAc, ULONG videoDc, ULONG diskAc, ULONG diskDc, ULONG hibAc, ULONG hibDc)
{
    SCHEME *sc = &s->schemes[s->count];
    POWER_POLICY *p = &sc->policy;
    memset(sc, 0, sizeof *sc);
    sc->index = (UINT)s->count++;
    snprintf(sc->name, MAX_TEXT, "%s", name);
    snprintf(sc->desc, MAX_TEXT, "%s", desc);
    p->user.Revision = 1; p->mach.Revision = 1;
    p->user.IdleAc.Action = p->user.IdleDc.Action = 2; /* PowerActionSleep */
    p->user.IdleSensitivityAc = p->user.IdleSensitivityDc = 50;
    p->user.MaxSleepAc = p->user.MaxSleepDc = 4;        /* PowerSystemSleeping3 */
    p->mach.MinSleepAc = p->mach.MinSleepDc = 2;        /* PowerSystemSleeping1 */
    p->user.IdleTimeoutAc = idleAc; p->user.IdleTimeoutDc = idleDc;
    p->user.VideoTimeoutAc = videoAc; p->user.VideoTimeoutDc = videoDc;
    p->user.SpindownTimeoutAc = diskAc; p->user.SpindownTimeoutDc = diskDc;
    p->mach.DozeS4TimeoutAc = hibAc; p->mach.DozeS4TimeoutDc = hibDc;
    p->user.FanThrottleToleranceAc = p->user.FanThrottleToleranceDc = 100;
    p->user.ForcedThrottleAc = p->user.ForcedThrottleDc = 100;
}

static void init_store(STORE *s)
{
    memset(s, 0, sizeof *s);
    add_builtin(s, "Home/Office Desk", "", 0, 1200, 1200, 300, 0, 600, 0, 0);
    add_builtin(s, "Portable/Laptop", "", 1200, 300, 900, 300, 1800, 300, 10800, 7200);
    add_builtin(s, "Presentation", "", 0, 0, 0, 0, 0, 300, 0, 0);
    add_builtin(s, "Always On", "", 0, 0, 1200, 1200, 0, 0, 0, 0);
    add_builtin(s, "Minimal Power Management", "", 0, 1200, 900, 300, 0, 900, 0, 0);
    add_builtin(s, "Max Battery", "", 1200, 120, 900, 60, 0, 180, 0, 3600);
    s->active = 0;
    s->global.user.Revision = 1; s->global.mach.Revision = 1;
    s->global.user.GlobalFlags = 0x1 | 0x4; /* EnableSysTrayBatteryMeter | EnablePasswordLogon */
}

static void put_hex(FILE *f, const char *key, const void *data, size_t n)
{
    const unsigned char *b = data;
    fprintf(f, "%s=", key);
    for (size_t i = 0; i < n; i++) fprintf(f, "%02x", b[i]);
    fputc('\n', f);
}

static void get_hex(const char *text, void *data, size_t n)
{
    unsigned char *b = data;
    unsigned int v;
    memset(data, 0, n);
    for (size_t i = 0; i < n && sscanf(text + 2 * i, "%2x", &v) == 1; i++) b[i] = (unsigned char)v;
}

static int save_store(const STORE *s)
{
    char path[4096], tmp[4200];
    store_path(path, sizeof path);
    snprintf(tmp, sizeof tmp, "%s.%d.tmp", path, (int)getpid());
    FILE *f = fopen(tmp, "w");
    if (!f) return 0;
    fprintf(f, "active=%u\n", s->active);
    put_hex(f, "global", &s->global, sizeof s->global);
    for (int i = 0; i < s->count; i++) {
        fprintf(f, "scheme=%u\nname=%s\ndescription=%s\n", s->schemes[i].index, s->schemes[i].name, s->schemes[i].desc);
        put_hex(f, "policy", &s->schemes[i].policy, sizeof(POWER_POLICY));
    }
    if (fclose(f) != 0) return 0;
    return rename(tmp, path) == 0;
}

/* Reads the store; a missing file gives (and writes) a new store with the built-in schemes. */
static int load_store(STORE *s)
{
    char path[4096], line[2 * sizeof(GLOBAL_POWER_POLICY) + 64];
    store_path(path, sizeof path);
    FILE *f = fopen(path, "r");
    if (!f) { init_store(s); return save_store(s); }
    memset(s, 0, sizeof *s);
    SCHEME *cur = NULL;
    while (fgets(line, sizeof line, f)) {
        line[strcspn(line, "\r\n")] = 0;
        char *val = strchr(line, '=');
        if (!val) continue;
        *val++ = 0;
        if (!strcmp(line, "active")) s->active = (UINT)strtoul(val, NULL, 10);
        else if (!strcmp(line, "global")) get_hex(val, &s->global, sizeof s->global);
        else if (!strcmp(line, "scheme") && s->count < MAX_SCHEMES) {
            cur = &s->schemes[s->count++];
            memset(cur, 0, sizeof *cur);
            cur->index = (UINT)strtoul(val, NULL, 10);
        }
        else if (cur && !strcmp(line, "name")) snprintf(cur->name, MAX_TEXT, "%s", val);
        else if (cur && !strcmp(line, "description")) snprintf(cur->desc, MAX_TEXT, "%s", val);
        else if (cur && !strcmp(line, "policy")) get_hex(val, &cur->policy, sizeof(POWER_POLICY));
    }
    fclose(f);
    return 1;
}

static SCHEME *find_scheme(STORE *s, UINT index)
{
    for (int i = 0; i < s->count; i++)
        if (s->schemes[i].index == index) return &s->schemes[i];
    return NULL;
}

/* UTF-16 to UTF-8 (the store's text), and back; a lone surrogate becomes U+FFFD. */
static void from_wide(const WCHAR *w, char *out, size_t size)
{
    size_t o = 0;
    for (; w && *w && o + 4 < size; w++) {
        uint32_t c = *w;
        if (c >= 0xD800 && c < 0xDC00 && w[1] >= 0xDC00 && w[1] < 0xE000) { c = 0x10000 + ((c - 0xD800) << 10) + (w[1] - 0xDC00); w++; }
        else if (c >= 0xD800 && c < 0xE000) c = 0xFFFD;
        if (c < 0x80) out[o++] = (char)c;
        else if (c < 0x800) { out[o++] = (char)(0xC0 | c >> 6); out[o++] = (char)(0x80 | (c & 0x3F)); }
        else if (c < 0x10000) { out[o++] = (char)(0xE0 | c >> 12); out[o++] = (char)(0x80 | ((c >> 6) & 0x3F)); out[o++] = (char)(0x80 | (c & 0x3F)); }
        else { out[o++] = (char)(0xF0 | c >> 18); out[o++] = (char)(0x80 | ((c >> 12) & 0x3F)); out[o++] = (char)(0x80 | ((c >> 6) & 0x3F)); out[o++] = (char)(0x80 | (c & 0x3F)); }
        if (c == '\n' || c == '\r') out[o - 1] = ' ';
    }
    out[o] = 0;
}

static size_t to_wide(const char *s, WCHAR *out, size_t size)
{
    const unsigned char *u = (const unsigned char *)s;
    size_t o = 0;
    while (*u && o + 2 < size) {
        uint32_t c = *u++;
        int extra = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        if (extra) c &= 0x3F >> extra;
        while (extra-- > 0 && (*u & 0xC0) == 0x80) c = (c << 6) | (*u++ & 0x3F);
        if (c >= 0x10000) { c -= 0x10000; out[o++] = (WCHAR)(0xD800 + (c >> 10)); out[o++] = (WCHAR)(0xDC00 + (c & 0x3FF)); }
        else out[o++] = (WCHAR)c;
    }
    out[o] = 0;
    return o;
}

/* Calls lpfn once for each scheme, in the order of the store, until it returns FALSE. */
BOOLEAN EnumPwrSchemes(PWRSCHEMESENUMPROC lpfn, LPARAM lParam)
{
    STORE *s = malloc(sizeof *s);
    WCHAR name[MAX_TEXT], desc[MAX_TEXT];
    BOOLEAN ok = s && lpfn && load_store(s);
    for (int i = 0; ok && i < s->count; i++) {
        size_t nl = to_wide(s->schemes[i].name, name, MAX_TEXT);
        size_t dl = to_wide(s->schemes[i].desc, desc, MAX_TEXT);
        POWER_POLICY policy = s->schemes[i].policy;
        if (!lpfn(s->schemes[i].index, (ULONG)((nl + 1) * sizeof(WCHAR)), name,
                  (ULONG)((dl + 1) * sizeof(WCHAR)), desc, &policy, lParam))
            break;
    }
    free(s);
    return ok;
}

/* Replaces the scheme at *puiID, or adds it when no scheme has that index. */
BOOLEAN WritePwrScheme(UINT *puiID, const WCHAR *lpszSchemeName, const WCHAR *lpszDescription, const POWER_POLICY *lpScheme)
{
    STORE *s = malloc(sizeof *s);
    BOOLEAN ok = s && puiID && lpScheme && load_store(s);
    SCHEME *sc = ok ? find_scheme(s, *puiID) : NULL;
    if (ok && !sc && s->count < MAX_SCHEMES) {
        sc = &s->schemes[s->count++];
        sc->index = *puiID;
    }
    if (sc) {
        from_wide(lpszSchemeName, sc->name, MAX_TEXT);
        from_wide(lpszDescription, sc->desc, MAX_TEXT);
        sc->policy = *lpScheme;
    }
    ok = sc && save_store(s);
    free(s);
    return ok;
}

/* Fails for an index that no scheme has, and for the active scheme. */
BOOLEAN DeletePwrScheme(UINT uiID)
{
    STORE *s = malloc(sizeof *s);
    BOOLEAN ok = s && load_store(s) && uiID != s->active;
    SCHEME *sc = ok ? find_scheme(s, uiID) : NULL;
    if (sc) {
        memmove(sc, sc + 1, (size_t)(&s->schemes[s->count] - (sc + 1)) * sizeof *sc);
        s->count--;
    }
    ok = sc && save_store(s);
    free(s);
    return ok;
}

/* Makes uiID active; given policies are written as the global policy and that scheme's policy. */
BOOLEAN SetActivePwrScheme(UINT uiID, const GLOBAL_POWER_POLICY *pGlobalPowerPolicy, const POWER_POLICY *pPowerPolicy)
{
    STORE *s = malloc(sizeof *s);
    SCHEME *sc = s && load_store(s) ? find_scheme(s, uiID) : NULL;
    if (sc) {
        s->active = uiID;
        if (pGlobalPowerPolicy) s->global = *pGlobalPowerPolicy;
        if (pPowerPolicy) sc->policy = *pPowerPolicy;
    }
    BOOLEAN ok = sc && save_store(s);
    free(s);
    return ok;
}

BOOLEAN GetActivePwrScheme(UINT *puiID)
{
    STORE *s = malloc(sizeof *s);
    BOOLEAN ok = s && puiID && load_store(s);
    if (ok) *puiID = s->active;
    free(s);
    return ok;
}

BOOLEAN ReadGlobalPwrPolicy(GLOBAL_POWER_POLICY *pGlobalPowerPolicy)
{
    STORE *s = malloc(sizeof *s);
    BOOLEAN ok = s && pGlobalPowerPolicy && load_store(s);
    if (ok) *pGlobalPowerPolicy = s->global;
    free(s);
    return ok;
}

BOOLEAN WriteGlobalPwrPolicy(const GLOBAL_POWER_POLICY *pGlobalPowerPolicy)
{
    STORE *s = malloc(sizeof *s);
    BOOLEAN ok = s && pGlobalPowerPolicy && load_store(s);
    if (ok) {
        s->global = *pGlobalPowerPolicy;
        ok = save_store(s);
    }
    free(s);
    return ok;
}
