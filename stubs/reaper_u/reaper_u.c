/*
 * Stand-in for the native Reaper tracker (reaper_u.dll), which can't be had here.
 * Only the entry points that ReaperHelper calls: it keeps the settings it is given
 * and writes each tracked event as one tab-separated line of events.log in the
 * tracker's folder. Under Mono the CharSet.Auto strings arrive as UTF-8 and the
 * strings of ParamPair as UTF-16.
 */
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <sys/stat.h>

typedef struct
{
    const uint16_t *key;
    const uint16_t *value;
} param_pair;

static FILE *m_log;
static int m_enabled;
static char m_channel[256];
static char m_app_version[256];
static unsigned int m_version_code;

static void write_utf16(const uint16_t *s)
{
    while (s && *s)
    {
        uint32_t c = *s++;
        if (c >= 0xD800 && c < 0xDC00 && *s >= 0xDC00 && *s < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (*s++ - 0xDC00);
        if (c < 0x80)
        {
            fputc(c, m_log);
        }
        else if (c < 0x800)
        {
            fputc(0xC0 | c >> 6, m_log);
            fputc(0x80 | (c & 0x3F), m_log);
        }
        else if (c < 0x10000)
        {
            fputc(0xE0 | c >> 12, m_log);
            fputc(0x80 | (c >> 6 & 0x3F), m_log);
            fputc(0x80 | (c & 0x3F), m_log);
        }
        else
        {
            fputc(0xF0 | c >> 18, m_log);
            fputc(0x80 | (c >> 12 & 0x3F), m_log);
            fputc(0x80 | (c >> 6 & 0x3F), m_log);
            fputc(0x80 | (c & 0x3F), m_log);
        }
    }
}

int initialize(void *hwnd, const char *path)
{
    char file[4096];
    size_t n = strlen(path);
    if (n + sizeof "/events.log" > sizeof file)
        return -1;
    memcpy(file, path, n + 1);
    for (size_t i = 0; i < n; i++)
    {
        if (file[i] == '\\')
            file[i] = '/';
    }
    for (size_t i = 1; i <= n; i++)
    {
        if (file[i] == '/' || file[i] == '\0')
        {
            char c = file[i];
            file[i] = '\0';
            mkdir(file, 0755);
            file[i] = c;
        }
    }
    strcpy(file + n, "/events.log");
    if (m_log)
        fclose(m_log);
    m_log = fopen(file, "a");
    return m_log ? 0 : -1;
}

int isTrackerInitialized(void)
{
    return m_log != NULL;
}

int enableTrack(void)
{
    m_enabled = 1;
    return 0;
}

int setChannel(const char *channel)
{
    snprintf(m_channel, sizeof m_channel, "%s", channel);
    return 0;
}

int setAppVersion(const char *version)
{
    snprintf(m_app_version, sizeof m_app_version, "%s", version);
    return 0;
}

int setVersionCode(unsigned int code)
{
    m_version_code = code;
    return 0;
}

int setTerminateTimeoutsMs(int resolve, int connect, int send, int receive)
{
    return 0;
}

void trackEvent2(const char *category, const char *action, const char *label, int number, int count, const param_pair *pairs)
{
    if (!m_log || !m_enabled)
        return;
    fprintf(m_log, "%s\t%s\t%u\t%s\t%s\t%s\t%d", m_channel, m_app_version, m_version_code, category, action, label, number);
    for (int i = 0; i < count; i++)
    {
        fputc('\t', m_log);
        write_utf16(pairs[i].key);
        fputc('=', m_log);
        write_utf16(pairs[i].value);
    }
    fputc('\n', m_log);
    fflush(m_log);
}

int terminate(void)
{
    if (m_log)
        fclose(m_log);
    m_log = NULL;
    m_enabled = 0;
    return 0;
}
