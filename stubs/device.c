/*
 * Stand-in for the phone: the Windows Mobile system libraries coredll.dll and aygshell.dll, which
 * this machine does not have. It is not the phone. The build compiles this one file into
 * libcoredll.so and libaygshell.so beside the assemblies. The device's storage is the folder
 * $HOME/.wince: its notifications (one file each, so every process sees the same ones), its
 * startup folder, and device.log, where each action of the device is one line with the time.
 * Only the functions that the program calls are here.
 */
#define _GNU_SOURCE
#include <dirent.h>
#include <fcntl.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <sys/wait.h>
#include <time.h>
#include <unistd.h>

typedef struct { uint16_t Year, Month, DayOfWeek, Day, Hour, Minute, Second, Milliseconds; } SYSTEMTIME;

typedef struct {
    uint32_t Size, Type, Event;
    uint16_t *pAppName, *pArgs;
    SYSTEMTIME StartTime, EndTime;
} CE_NOTIFICATION_TRIGGER;

typedef struct { uint32_t LedNum, OffOnBlink; } NLED_SETTINGS_INFO;

#define PATH_SIZE 1024
#define LED_COUNT 2

/* $HOME/.wince, or a file or folder inside it; the folder is made when first needed. */
static char *device_path(char *buf, const char *name)
{
    const char *home = getenv("HOME");
    snprintf(buf, PATH_SIZE, "%s/.wince", home ? home : "/tmp");
    mkdir(buf, 0755);
    if (name) {
        strncat(buf, "/", PATH_SIZE - strlen(buf) - 1);
        strncat(buf, name, PATH_SIZE - strlen(buf) - 1);
    }
    return buf;
}

static void device_log(const char *format, ...)
{
    char path[PATH_SIZE], stamp[32];
    time_t now = time(NULL);
    va_list args;
    FILE *f = fopen(device_path(path, "device.log"), "a");
    if (!f) return;
    strftime(stamp, sizeof stamp, "%Y-%m-%d %H:%M:%S", localtime(&now));
    fprintf(f, "%s ", stamp);
    va_start(args, format);
    vfprintf(f, format, args);
    va_end(args);
    fputc('\n', f);
    fclose(f);
}

/*---
 * Screen, windows, LEDs and power
 *---*/

int GetSystemMetrics(int index)
{
    int width = 240, height = 320;
    const char *screen = getenv("WINCE_SCREEN");
    if (screen) sscanf(screen, "%dx%d", &width, &height);
    return index == 0 ? width : index == 1 ? height : 0;
}

int ShowWindow(intptr_t hWnd, int nCmdShow)
{
    device_log("ShowWindow %d", nCmdShow);
    return 1;
}

int NLedGetDeviceInfo(int nID, int32_t *pOutput)
{
    if (nID != 0) return 0;
    *pOutput = LED_COUNT;
    return 1;
}

int NLedSetDevice(int nID, NLED_SETTINGS_INFO *settings)
{
    static const char *states[] = { "OFF", "ON", "BLINK" };
    if (nID != 2 || settings->LedNum >= LED_COUNT || settings->OffOnBlink > 2) return 0;
    device_log("LED %u %s", settings->LedNum, states[settings->OffOnBlink]);
    return 1;
}

int PowerPolicyNotify(int dwMessage, int dwData)
{
    device_log("power policy %s %d", dwMessage == 3 ? "unattended mode" : "message", dwData);
    return 1;
}

int SetSystemPowerState(const char *psState, int StateFlags, int Options)
{
    device_log("power %s%s", StateFlags == 0x10000 ? "on" : "state change",
               (Options & 0x1000) ? " forced" : "");
    return 0;
}

/*---
 * Startup folder and shortcuts
 *---*/

int SHGetSpecialFolderPath(intptr_t hwndOwner, char *lpszPath, int nFolder, int fCreate)
{
    char path[PATH_SIZE];
    if (nFolder != 7) return 0;
    device_path(path, "StartUp");
    mkdir(path, 0755);
    snprintf(lpszPath, 255, "%s", path);
    return 1;
}

int SHCreateShortcut(const char *szShortcut, const char *szTarget)
{
    FILE *f = fopen(szShortcut, "w");
    if (!f) return 0;
    fprintf(f, "%zu#%s", strlen(szTarget), szTarget);
    fclose(f);
    device_log("shortcut %s -> %s", szShortcut, szTarget);
    return 1;
}

/*---
 * Notifications: $HOME/.wince/notifications/<handle> holds the application, the arguments and
 * the start time, one a line.
 *---*/

static void utf16_to_utf8(const uint16_t *s, char *out, size_t size)
{
    size_t i = 0;
    for (; s && *s && i + 4 < size; s++) {
        if (*s < 0x80) {
            out[i++] = (char)*s;
        } else if (*s < 0x800) {
            out[i++] = (char)(0xC0 | (*s >> 6));
            out[i++] = (char)(0x80 | (*s & 0x3F));
        } else {
            out[i++] = (char)(0xE0 | (*s >> 12));
            out[i++] = (char)(0x80 | ((*s >> 6) & 0x3F));
            out[i++] = (char)(0x80 | (*s & 0x3F));
        }
    }
    out[i] = 0;
}

/* Writes s as UTF-16LE ending in two zero bytes into out (when not NULL); returns the byte count. */
static size_t utf8_to_utf16(const char *s, uint8_t *out)
{
    const uint8_t *p = (const uint8_t *)s;
    size_t n = 0;
    while (1) {
        unsigned c = *p;
        if (c >= 0xE0 && p[1] && p[2]) { c = ((c & 0x0F) << 12) | ((p[1] & 0x3F) << 6) | (p[2] & 0x3F); p += 3; }
        else if (c >= 0xC0 && p[1]) { c = ((c & 0x1F) << 6) | (p[1] & 0x3F); p += 2; }
        else if (c) p++;
        if (out) { out[n] = c & 0xFF; out[n + 1] = c >> 8; }
        n += 2;
        if (!c) return n;
    }
}

static char *notification_path(char *buf, long handle)
{
    char name[64];
    snprintf(name, sizeof name, "notifications/%ld", handle);
    device_path(buf, "notifications");
    mkdir(buf, 0755);
    return device_path(buf, name);
}

static long next_handle(void)
{
    char path[PATH_SIZE];
    long handle = 0;
    FILE *f = fopen(device_path(path, "handle"), "r");
    if (f) { if (fscanf(f, "%ld", &handle) != 1) handle = 0; fclose(f); }
    handle++;
    f = fopen(path, "w");
    if (f) { fprintf(f, "%ld\n", handle); fclose(f); }
    return handle;
}

static int read_notification(long handle, char *app, char *args, long *start)
{
    char path[PATH_SIZE];
    FILE *f = fopen(notification_path(path, handle), "r");
    int ok;
    if (!f) return 0;
    ok = fgets(app, PATH_SIZE, f) && fgets(args, PATH_SIZE, f) && fscanf(f, "%ld", start) == 1;
    fclose(f);
    app[strcspn(app, "\n")] = 0;
    args[strcspn(args, "\n")] = 0;
    return ok;
}

/* At the start time the phone runs the application: here mono <application>, detached from the
 * caller, its output into device.log; unless the notification was cleared before then. */
static void run_at(const char *file, const char *app, const char *args, long delay)
{
    char log[PATH_SIZE], seconds[32];
    pid_t child;
    device_path(log, "device.log");
    snprintf(seconds, sizeof seconds, "%ld", delay < 0 ? 0 : delay);
    child = fork();
    if (child == 0) {
        if (fork() == 0) {
            setsid();
            dup2(open("/dev/null", O_RDONLY), 0);
            dup2(open(log, O_WRONLY | O_APPEND | O_CREAT, 0644), 1);
            dup2(1, 2);
            close_range(3, ~0U, 0);
            execl("/bin/sh", "sh", "-c",
                  "sleep \"$1\"; rm \"$2\" 2>/dev/null || exit 0;"
                  " echo \"$(date '+%Y-%m-%d %H:%M:%S') run $3 $4\"; exec mono \"$3\" $4",
                  "sh", seconds, file, app, args, (char *)NULL);
        }
        _exit(0);
    }
    if (child > 0) waitpid(child, NULL, 0);
}

intptr_t CeSetUserNotificationEx(intptr_t hNotification, CE_NOTIFICATION_TRIGGER *trigger, void *notification)
{
    char app[PATH_SIZE], args[PATH_SIZE], path[PATH_SIZE];
    struct tm tm = { 0 };
    time_t start;
    long handle = next_handle();
    FILE *f;

    utf16_to_utf8(trigger->pAppName, app, sizeof app);
    utf16_to_utf8(trigger->pArgs, args, sizeof args);
    tm.tm_year = trigger->StartTime.Year - 1900;
    tm.tm_mon = trigger->StartTime.Month - 1;
    tm.tm_mday = trigger->StartTime.Day;
    tm.tm_hour = trigger->StartTime.Hour;
    tm.tm_min = trigger->StartTime.Minute;
    tm.tm_sec = trigger->StartTime.Second;
    tm.tm_isdst = -1;
    start = mktime(&tm);

    f = fopen(notification_path(path, handle), "w");
    if (!f) return 0;
    fprintf(f, "%s\n%s\n%ld\n", app, args, (long)start);
    fclose(f);
    device_log("notification %ld set: %s at %02d:%02d:%02d", handle, app, tm.tm_hour, tm.tm_min, tm.tm_sec);
    run_at(path, app, args, (long)(start - time(NULL)));
    return handle;
}

int CeGetUserNotificationHandles(intptr_t *rghNotifications, int cHandles, int *pcHandlesNeeded)
{
    char path[PATH_SIZE];
    struct dirent *entry;
    int count = 0;
    DIR *dir;

    device_path(path, "notifications");
    mkdir(path, 0755);
    dir = opendir(path);
    while (dir && (entry = readdir(dir))) {
        if (entry->d_name[0] == '.') continue;
        if (rghNotifications && count < cHandles) rghNotifications[count] = atol(entry->d_name);
        count++;
    }
    if (dir) closedir(dir);
    *pcHandlesNeeded = count;
    return rghNotifications != NULL && count <= cHandles;
}

static void put16(uint8_t *buf, int offset, unsigned value)
{
    buf[offset] = value & 0xFF;
    buf[offset + 1] = (value >> 8) & 0xFF;
}

static void put32(uint8_t *buf, int offset, unsigned value)
{
    put16(buf, offset, value & 0xFFFF);
    put16(buf, offset + 2, value >> 16);
}

/* The record as the 32-bit phone lays it out: CE_NOTIFICATION_INFO_HEADER (16 bytes), the
 * CE_NOTIFICATION_TRIGGER (52 bytes), then the application name and the arguments as UTF-16. */
int CeGetUserNotification(intptr_t hNotification, int cBufferSize, int *pcBytesNeeded, uint8_t *buffer)
{
    char app[PATH_SIZE], args[PATH_SIZE];
    long start;
    time_t t;
    struct tm tm;
    size_t appBytes, needed;

    if (!read_notification((long)hNotification, app, args, &start)) { *pcBytesNeeded = 0; return 0; }
    appBytes = utf8_to_utf16(app, NULL);
    needed = 68 + appBytes + utf8_to_utf16(args, NULL);
    *pcBytesNeeded = (int)needed;
    if (!buffer || (size_t)cBufferSize < needed) return 0;

    memset(buffer, 0, needed);
    put32(buffer, 0, (unsigned)hNotification);
    put32(buffer, 8, 16);               /* pcent: the trigger that follows */
    put32(buffer, 16, 52);              /* trigger Size */
    put32(buffer, 20, 2);               /* CNT_TIME */
    put32(buffer, 28, 68);              /* pAppName */
    put32(buffer, 32, 68 + appBytes);   /* pArgs */
    t = (time_t)start;
    localtime_r(&t, &tm);
    put16(buffer, 36, tm.tm_year + 1900);
    put16(buffer, 38, tm.tm_mon + 1);
    put16(buffer, 40, tm.tm_wday);
    put16(buffer, 42, tm.tm_mday);
    put16(buffer, 44, tm.tm_hour);
    put16(buffer, 46, tm.tm_min);
    put16(buffer, 48, tm.tm_sec);
    utf8_to_utf16(app, buffer + 68);
    utf8_to_utf16(args, buffer + 68 + appBytes);
    return 1;
}

int CeClearUserNotification(int hNotification)
{
    char path[PATH_SIZE];
    if (unlink(notification_path(path, hNotification)) != 0) return 0;
    device_log("notification %d cleared", hNotification);
    return 1;
}

/*---
 * aygshell: sounds
 *---*/

unsigned SndPlaySync(const char *pszSoundFile, unsigned dwFlags)
{
    device_log("play %s (%s)", pszSoundFile, access(pszSoundFile, R_OK) == 0 ? "found" : "file missing");
    return 0;
}

unsigned SndOpen(const char *pszSoundFile, intptr_t *phSound)
{
    *phSound = 1;
    device_log("sound open %s (%s)", pszSoundFile, access(pszSoundFile, R_OK) == 0 ? "found" : "file missing");
    return 0;
}

unsigned SndPlayAsync(intptr_t hSound, unsigned dwFlags)
{
    device_log("sound play async");
    return 0;
}

unsigned SndClose(intptr_t hSound)
{
    device_log("sound close");
    return 0;
}

unsigned SndStop(int SoundScope, intptr_t hSound)
{
    device_log("sound stop");
    return 0;
}
