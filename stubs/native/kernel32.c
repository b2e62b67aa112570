/* Stand-in for the few kernel32.dll calls that IniFiles makes (Mono lacks them):
 * GetWindowsDirectory (the WINDIR environment variable, else the working directory) and
 * the private-profile functions on a plain INI file, with Windows' rules: a backslash in the
 * path is a folder separator, section and key names match whatever their case, a missing key
 * gives the default. Built by build.sh into libkernel32.so. */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>

#define MAX_LINES 4096
#define LINE_SIZE 1024

typedef struct { int count; char *lines[MAX_LINES]; } ini_t;

static void unix_path(const char *path, char *out, size_t size)
{
    snprintf(out, size, "%s", path);
    for (char *p = out; *p; p++)
        if (*p == '\\') *p = '/';
}

static char *trim(char *s)
{
    while (isspace((unsigned char)*s)) s++;
    size_t n = strlen(s);
    while (n > 0 && isspace((unsigned char)s[n - 1])) s[--n] = '\0';
    return s;
}

static void ini_load(const char *file, ini_t *ini)
{
    char path[LINE_SIZE], line[LINE_SIZE];
    ini->count = 0;
    unix_path(file, path, sizeof path);
    FILE *f = fopen(path, "r");
    if (!f) return;
    while (ini->count < MAX_LINES && fgets(line, sizeof line, f)) {
        line[strcspn(line, "\r\n")] = '\0';
        ini->lines[ini->count++] = strdup(line);
    }
    fclose(f);
}

static void ini_free(ini_t *ini)
{
    for (int i = 0; i < ini->count; i++) free(ini->lines[i]);
    ini->count = 0;
}

/* Index of the line "[section]", or -1. */
static int find_section(ini_t *ini, const char *section)
{
    char buf[LINE_SIZE];
    for (int i = 0; i < ini->count; i++) {
        snprintf(buf, sizeof buf, "%s", ini->lines[i]);
        char *s = trim(buf);
        size_t n = strlen(s);
        if (n >= 2 && s[0] == '[' && s[n - 1] == ']') {
            s[n - 1] = '\0';
            if (strcasecmp(trim(s + 1), section) == 0) return i;
        }
    }
    return -1;
}

/* Index of the "key=value" line inside the section starting at sec, or -1; *end is the
 * index after the section's last line. */
static int find_key(ini_t *ini, int sec, const char *key, int *end)
{
    char buf[LINE_SIZE];
    int i;
    for (i = sec + 1; i < ini->count; i++) {
        snprintf(buf, sizeof buf, "%s", ini->lines[i]);
        char *s = trim(buf);
        if (s[0] == '[') break;
        char *eq = strchr(s, '=');
        if (!eq) continue;
        *eq = '\0';
        if (strcasecmp(trim(s), key) == 0) { *end = i; return i; }
    }
    *end = i;
    return -1;
}

/* The value of section/key, copied into out; 0 when missing. */
static int read_value(const char *section, const char *key, const char *file, char *out, size_t size)
{
    ini_t ini;
    int found = 0, end;
    ini_load(file, &ini);
    int sec = find_section(&ini, section);
    int at = sec < 0 ? -1 : find_key(&ini, sec, key, &end);
    if (at >= 0) {
        char buf[LINE_SIZE];
        snprintf(buf, sizeof buf, "%s", strchr(ini.lines[at], '=') + 1);
        snprintf(out, size, "%s", trim(buf));
        found = 1;
    }
    ini_free(&ini);
    return found;
}

int GetWindowsDirectory(char *buffer, int size)
{
    const char *dir = getenv("WINDIR");
    char cwd[LINE_SIZE];
    if (!dir || !*dir) dir = getcwd(cwd, sizeof cwd) ? cwd : ".";
    snprintf(buffer, size, "%s", dir);
    return (int)strlen(buffer);
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *buffer, int size, const char *file)
{
    char value[LINE_SIZE];
    if (!read_value(section, key, file, value, sizeof value)) {
        snprintf(value, sizeof value, "%s", def ? def : "");
        trim(value);
    }
    snprintf(buffer, size, "%s", value);
    return (int)strlen(buffer);
}

int GetPrivateProfileInt(const char *section, const char *key, int def, const char *file)
{
    char value[LINE_SIZE];
    if (!read_value(section, key, file, value, sizeof value)) return def;
    return (int)strtol(value, NULL, 10);
}

int WritePrivateProfileString(const char *section, const char *key, const char *value, const char *file)
{
    ini_t ini;
    char path[LINE_SIZE], line[LINE_SIZE];
    int end;
    ini_load(file, &ini);
    int sec = find_section(&ini, section);
    if (sec < 0) {
        if (!key || !value || ini.count + 2 > MAX_LINES) { ini_free(&ini); return 1; }
        snprintf(line, sizeof line, "[%s]", section);
        ini.lines[ini.count++] = strdup(line);
        sec = ini.count - 1;
    }
    if (!key) { ini_free(&ini); return 0; }
    int at = find_key(&ini, sec, key, &end);
    if (!value) {                                /* no value: the key goes */
        if (at >= 0) {
            free(ini.lines[at]);
            memmove(&ini.lines[at], &ini.lines[at + 1], (ini.count - at - 1) * sizeof(char *));
            ini.count--;
        }
    } else {
        snprintf(line, sizeof line, "%s=%s", key, value);
        if (at >= 0) {
            free(ini.lines[at]);
            ini.lines[at] = strdup(line);
        } else if (ini.count < MAX_LINES) {
            memmove(&ini.lines[end + 1], &ini.lines[end], (ini.count - end) * sizeof(char *));
            ini.lines[end] = strdup(line);
            ini.count++;
        }
    }
    unix_path(file, path, sizeof path);
    FILE *f = fopen(path, "w");
    if (!f) { ini_free(&ini); return 0; }
    for (int i = 0; i < ini.count; i++) fprintf(f, "%s\r\n", ini.lines[i]);
    fclose(f);
    ini_free(&ini);
    return 1;
}
