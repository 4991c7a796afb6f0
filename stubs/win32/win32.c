/*
 * Stand-in for the Win32 functions (kernel32/user32) that the program P/Invokes, for Mono on Linux.
 * Each assembly that P/Invokes them carries a <dllmap> that sends "kernel32"/"user32.dll" here.
 * - Profile (INI) files: GetPrivateProfileString / WritePrivateProfileString read and write real files.
 * - Named mutex (CreateMutexW): a lock on a file in /tmp that a second process sees; GetLastError then
 *   gives ERROR_ALREADY_EXISTS (183).
 * - Named pipes (\\.\PIPE\NAME): carried over the Unix socket /tmp/allatro-pipe-NAME, each message
 *   framed by its length, so that a read returns one whole message as in message-read mode.
 * - Window calls: no other process's window can be reached here, so they answer as plain successes.
 * Strings arrive as UTF-8 (Mono marshals CharSet.Auto/Ansi that way on Linux), except the W functions'.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>
#include <unistd.h>
#include <fcntl.h>
#include <errno.h>
#include <time.h>
#include <sys/file.h>
#include <sys/socket.h>
#include <sys/un.h>

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_HANDLE 6
#define ERROR_ALREADY_EXISTS 183
#define ERROR_MORE_DATA 234

static __thread int last_error;

int GetLastError(void) { return last_error; }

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

/* ---------- named mutex ---------- */

void *CreateMutexW(int attributes, int initialOwner, const uint16_t *name)
{
    char path[512];
    size_t n = strlen("/tmp/allatro-mutex-");
    int fd;
    snprintf(path, sizeof path, "/tmp/allatro-mutex-");
    for (; name && *name && n < sizeof path - 5; name++)
        n += (size_t)snprintf(path + n, sizeof path - n, (*name < 128 && *name != '/') ? "%c" : "%04x", *name);
    fd = open(path, O_RDWR | O_CREAT | O_CLOEXEC, 0666);
    if (fd < 0) { last_error = ERROR_FILE_NOT_FOUND; return NULL; }
    /* The lock lives as long as this process keeps the descriptor. A process that is ending still
       holds it for a moment (Mono's shutdown is slower than Windows'), so a taken lock is tried
       again for up to 2 s before it counts as another instance's. */
    for (int tries = 0; ; tries++) {
        if (flock(fd, LOCK_EX | LOCK_NB) == 0) { last_error = 0; break; }
        if (tries == 40) { last_error = ERROR_ALREADY_EXISTS; break; }
        usleep(50000);
    }
    return (void *)(intptr_t)fd;
}

int ReleaseMutex(void *handle) { return 1; }

/* ---------- named pipes over Unix sockets ---------- */

static int pipe_address(const char *name, struct sockaddr_un *addr)
{
    const char *p = strrchr(name ? name : "", '\\');
    if (!p || strncasecmp(name, "\\\\.\\pipe\\", 9) != 0) return 0;
    memset(addr, 0, sizeof *addr);
    addr->sun_family = AF_UNIX;
    snprintf(addr->sun_path, sizeof addr->sun_path, "/tmp/allatro-pipe-%s", p + 1);
    return 1;
}

static int pipe_connect(const char *name)
{
    struct sockaddr_un addr;
    int fd;
    if (!pipe_address(name, &addr)) return -1;
    fd = socket(AF_UNIX, SOCK_STREAM | SOCK_CLOEXEC, 0);
    if (fd < 0) return -1;
    if (connect(fd, (struct sockaddr *)&addr, sizeof addr) != 0) { close(fd); return -1; }
    return fd;
}

int WaitNamedPipe(const char *name, int timeout)
{
    int waited = 0;
    for (;;) {
        int fd = pipe_connect(name);
        if (fd >= 0) { close(fd); return 1; }
        if (waited >= timeout) { last_error = ERROR_FILE_NOT_FOUND; return 0; }
        usleep(50000);
        waited += 50;
    }
}

void *CreateFile(const char *name, unsigned access, unsigned share, void *security,
                 unsigned creation, unsigned flags, void *templateFile)
{
    int fd = pipe_connect(name);
    if (fd < 0) { last_error = ERROR_FILE_NOT_FOUND; return (void *)(intptr_t)-1; }
    last_error = 0;
    return (void *)(intptr_t)fd;
}

int SetNamedPipeHandleState(void *pipe, unsigned *mode, void *maxCount, void *timeout) { return 1; }

static int full(ssize_t (*io)(int, void *, size_t), int fd, char *buf, size_t len)
{
    while (len > 0) {
        ssize_t n = io(fd, buf, len);
        if (n <= 0) { if (n < 0 && errno == EINTR) continue; return 0; }
        buf += n;
        len -= (size_t)n;
    }
    return 1;
}

static ssize_t write_io(int fd, void *buf, size_t len) { return send(fd, buf, len, MSG_NOSIGNAL); }

int WriteFile(void *handle, const void *buffer, unsigned length, unsigned *written, void *overlapped)
{
    int fd = (int)(intptr_t)handle;
    uint32_t len = length;
    if (!full(write_io, fd, (char *)&len, 4) || !full(write_io, fd, (char *)buffer, length)) {
        last_error = ERROR_INVALID_HANDLE;
        return 0;
    }
    if (written) *written = length;
    return 1;
}

int ReadFile(void *handle, void *buffer, unsigned length, unsigned *readCount, void *overlapped)
{
    int fd = (int)(intptr_t)handle;
    uint32_t len, keep;
    char *rest;
    if (!full(read, fd, (char *)&len, 4)) { last_error = ERROR_INVALID_HANDLE; return 0; }
    keep = len < length ? len : length;
    if (!full(read, fd, (char *)buffer, keep)) { last_error = ERROR_INVALID_HANDLE; return 0; }
    if (keep + 2 <= length) memset((char *)buffer + keep, 0, 2);
    if (readCount) *readCount = keep;
    if (len > keep) {   /* the rest of a message larger than the buffer is dropped */
        rest = malloc(len - keep);
        full(read, fd, rest, len - keep);
        free(rest);
        last_error = ERROR_MORE_DATA;
        return 0;
    }
    return 1;
}

int CloseHandle(void *handle)
{
    int fd = (int)(intptr_t)handle;
    if (fd > 2 && fcntl(fd, F_GETFD) != -1) {
        int type = 0;
        socklen_t size = sizeof type;
        /* Only pipe handles (sockets) are closed here; anything else is not this stand-in's. */
        if (getsockopt(fd, SOL_SOCKET, SO_TYPE, &type, &size) == 0) { close(fd); return 1; }
    }
    last_error = ERROR_INVALID_HANDLE;
    return 0;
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
int SetWindowLongA(void *hwnd, int index, int value) { return 1; }
int GetWindowLongA(void *hwnd, int index) { return 0; }
int MoveWindow(void *hwnd, int x, int y, int w, int h, int repaint) { return 1; }
int PostMessageA(void *hwnd, unsigned msg, intptr_t w, intptr_t l) { return 1; }
int AnimateWindow(void *hwnd, int time, int flags) { return 1; }
void *BeginPaint(void *hwnd, void *paint) { return NULL; }
int EndPaint(void *hwnd, const void *paint) { return 1; }
