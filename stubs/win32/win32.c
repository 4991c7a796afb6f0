/*
 * Stand-in for the Win32 functions (kernel32/user32) that the program P/Invokes, for Mono on Linux.
 * Each assembly that P/Invokes them carries a <dllmap> that sends "kernel32"/"user32.dll" here.
 * - Profile (INI) files: GetPrivateProfileString / WritePrivateProfileString read and write real files.
 * - Window calls: no other process's window can be reached here, so they answer as plain successes.
 * Strings arrive as UTF-8 (Mono marshals CharSet.Auto/Ansi that way on Linux).
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>
#include <unistd.h>

/* ---------- profile files ---------- */

static char *unix_path(const char *p)
{
    char *s = strdup(p ? p : ""), *c;
    for (c = s; *c; c++) if (*c == '\\') *c = '/';
    return s;
}

static char *trim(char *s)
{
    char *e;
    while (*s == ' ' || *s == '\t') s++;
    e = s + strlen(s);
    while (e > s && (e[-1] == ' ' || e[-1] == '\t' || e[-1] == '\r' || e[-1] == '\n')) *--e = 0;
    return s;
}

/* Reads the whole file into lines; returns the count (0 when the file is missing). */
static int read_lines(const char *path, char ***out)
{
    FILE *f = fopen(path, "r");
    char buf[4096], **lines = NULL;
    int n = 0;
    if (f) {
        while (fgets(buf, sizeof buf, f)) {
            lines = realloc(lines, sizeof(char *) * (n + 1));
            lines[n++] = strdup(buf);
        }
        fclose(f);
    }
    *out = lines;
    return n;
}

static int is_section(const char *line, const char *section)
{
    char tmp[4096], *t;
    snprintf(tmp, sizeof tmp, "%s", line);
    t = trim(tmp);
    if (*t != '[') return 0;
    if (!section) return 1;
    t++;
    if (strlen(t) == 0 || t[strlen(t) - 1] != ']') return 0;
    t[strlen(t) - 1] = 0;
    return strcasecmp(trim(t), section) == 0;
}

/* Key of a "key=value" line, or NULL. */
static int key_is(const char *line, const char *key, char *value, size_t vsize)
{
    char tmp[4096], *eq, *k;
    snprintf(tmp, sizeof tmp, "%s", line);
    eq = strchr(tmp, '=');
    if (!eq) return 0;
    *eq = 0;
    k = trim(tmp);
    if (strcasecmp(k, key) != 0) return 0;
    if (value) snprintf(value, vsize, "%s", trim(eq + 1));
    return 1;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *ret, int size, const char *file)
{
    char *path = unix_path(file), **lines, value[4096];
    int n = read_lines(path, &lines), i, in = 0, found = 0;
    free(path);
    value[0] = 0;
    for (i = 0; i < n && !found; i++) {
        if (is_section(lines[i], NULL)) { in = is_section(lines[i], section); continue; }
        if (in && key && key_is(lines[i], key, value, sizeof value)) found = 1;
    }
    for (i = 0; i < n; i++) free(lines[i]);
    free(lines);
    if (!found) snprintf(value, sizeof value, "%s", def ? def : "");
    if (size <= 0) return 0;
    snprintf(ret, (size_t)size, "%s", value);
    return (int)strlen(ret);
}

int64_t WritePrivateProfileString(const char *section, const char *key, const char *val, const char *file)
{
    char *path = unix_path(file), **lines;
    int n = read_lines(path, &lines), i, in = 0, done = 0, sec_end = -1;
    FILE *f = fopen(path, "w");
    free(path);
    if (!f) return 0;
    for (i = 0; i < n; i++) {
        if (is_section(lines[i], NULL)) {
            if (in && !done && sec_end < 0) sec_end = i;
            in = is_section(lines[i], section);
            if (in && !key) continue;          /* a null key deletes the section */
        } else if (in && key && key_is(lines[i], key, NULL, 0)) {
            if (val && !done) fprintf(f, "%s=%s\n", key, val);
            done = 1;
            continue;
        } else if (in && !key) continue;
        if (i == sec_end && key && val && !done) { fprintf(f, "%s=%s\n", key, val); done = 1; }
        fputs(lines[i], f);
        if (lines[i][strlen(lines[i]) - 1] != '\n') fputc('\n', f);
    }
    if (key && val && !done) {
        if (!in) fprintf(f, "[%s]\n", section);
        fprintf(f, "%s=%s\n", key, val);
    }
    for (i = 0; i < n; i++) free(lines[i]);
    free(lines);
    fclose(f);
    return 1;
}

/* ---------- processes ---------- */

unsigned int WinExec(const char *cmdLine, unsigned int show)
{
    pid_t pid = fork();
    if (pid < 0) return 0;
    if (pid == 0) { execl("/bin/sh", "sh", "-c", cmdLine, (char *)NULL); _exit(127); }
    return 33; /* greater than 31: started */
}

/* ---------- windows: no other window is reachable here ---------- */

void *FindWindow(const char *cls, const char *title) { return NULL; }
int SendMessage(void *hwnd, int msg, intptr_t w, intptr_t l) { return 0; }
int PostMessage(void *hwnd, int msg, intptr_t w, intptr_t l) { return 1; }
int SetForegroundWindow(void *hwnd) { return 1; }
int ReleaseCapture(void) { return 1; }
int ShowWindow(void *hwnd, int cmd) { return 1; }
void *SetParent(void *child, void *parent) { return parent; }
