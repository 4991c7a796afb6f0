/*
 * Stand-in for the native speech recognizer "msc" that ISREngine's ISRDllImport calls (QISR*).
 * It does no real recognition: it finds the end of speech from the audio's energy (16-bit PCM at
 * the rate named in the session parameters) and then answers with the phrases of the activated
 * grammar file (one phrase a line; blank lines and lines starting with '#' are skipped), up to the
 * best-result count, in the result XML the engine parses. A grammar with no phrase answers
 * "nomatch". Strings cross as UTF-16, as the engine declares them (CharSet.Unicode).
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>
#include <math.h>
#include <pthread.h>

#define MSP_SUCCESS 0
#define MSP_ERROR_INVALID_PARA 10106
#define MSP_ERROR_INVALID_HANDLE 10108
#define MSP_ERROR_OPEN_FILE 10102

enum { EP_LOOKING = 0, EP_IN_SPEECH = 1, EP_AFTER_SPEECH = 3, EP_TIMEOUT = 4, EP_MAX_SPEECH = 6 };

#define VOICED_RMS 500.0     /* a 10 ms frame louder than this is speech */
#define SPEECH_START_MS 30   /* this much speech starts the utterance */
#define SPEECH_END_MS 500    /* this much silence after speech ends it */
#define NO_SPEECH_MS 10000   /* no speech within this time: timeout */
#define MAX_SPEECH_MS 60000  /* longer speech: max-speech */

typedef struct session {
    uint16_t *wid;
    char id[32];
    int best, rate, ep;
    long voiced_ms, silent_ms, total_ms, speech_ms;
    char **phrases;
    int nphrases;
    uint16_t *result;
    struct session *next;
} session;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static session *sessions;
static int next_id = 1;

static char *to_utf8(const uint16_t *w)
{
    size_t n = 0, i = 0;
    char *s;
    if (!w) return strdup("");
    while (w[n]) n++;
    s = malloc(n * 4 + 1);
    for (size_t k = 0; k < n; k++) {
        uint32_t c = w[k];
        if (c >= 0xD800 && c < 0xDC00 && k + 1 < n) { c = 0x10000 + ((c - 0xD800) << 10) + (w[k + 1] - 0xDC00); k++; }
        if (c < 0x80) s[i++] = (char)c;
        else if (c < 0x800) { s[i++] = 0xC0 | (c >> 6); s[i++] = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { s[i++] = 0xE0 | (c >> 12); s[i++] = 0x80 | ((c >> 6) & 0x3F); s[i++] = 0x80 | (c & 0x3F); }
        else { s[i++] = 0xF0 | (c >> 18); s[i++] = 0x80 | ((c >> 12) & 0x3F); s[i++] = 0x80 | ((c >> 6) & 0x3F); s[i++] = 0x80 | (c & 0x3F); }
    }
    s[i] = 0;
    return s;
}

static uint16_t *to_utf16(const char *s)
{
    size_t n = strlen(s), i = 0;
    uint16_t *w = malloc((n + 1) * sizeof(uint16_t) * 2);
    const unsigned char *p = (const unsigned char *)s;
    while (*p) {
        uint32_t c;
        if (*p < 0x80) c = *p++;
        else if ((*p & 0xE0) == 0xC0) { c = (*p++ & 0x1F) << 6; c |= (*p++ & 0x3F); }
        else if ((*p & 0xF0) == 0xE0) { c = (*p++ & 0x0F) << 12; c |= (*p++ & 0x3F) << 6; c |= (*p++ & 0x3F); }
        else { c = (*p++ & 0x07) << 18; c |= (*p++ & 0x3F) << 12; c |= (*p++ & 0x3F) << 6; c |= (*p++ & 0x3F); }
        if (c >= 0x10000) { c -= 0x10000; w[i++] = 0xD800 + (c >> 10); w[i++] = 0xDC00 + (c & 0x3FF); }
        else w[i++] = (uint16_t)c;
    }
    w[i] = 0;
    return w;
}

static session *find(const uint16_t *wid)
{
    char *id = to_utf8(wid);
    session *s;
    for (s = sessions; s && strcmp(s->id, id) != 0; s = s->next) ;
    free(id);
    return s;
}

static int param_int(const char *params, const char *name, int def)
{
    const char *p = strstr(params, name);
    if (!p) return def;
    p += strlen(name);
    while (*p == ' ' || *p == '=') p++;
    return atoi(p) > 0 ? atoi(p) : def;
}

int QISRInit(const uint16_t *configs) { return MSP_SUCCESS; }

const uint16_t *QISRSessionBegin(const uint16_t *grammarList, const uint16_t *params, int *errorCode)
{
    char *p = to_utf8(params);
    session *s = calloc(1, sizeof *s);
    pthread_mutex_lock(&lock);
    snprintf(s->id, sizeof s->id, "sid%d", next_id++);
    s->wid = to_utf16(s->id);
    s->best = param_int(p, "isr_rec_best_result_count", 1);
    s->rate = param_int(p, "rate", 8000);
    s->ep = EP_LOOKING;
    s->next = sessions;
    sessions = s;
    pthread_mutex_unlock(&lock);
    free(p);
    if (errorCode) *errorCode = MSP_SUCCESS;
    return s->wid;
}

int QISRGrammarActivate(const uint16_t *sessionId, const uint16_t *grammar, const uint16_t *type, int weight)
{
    char *path = to_utf8(grammar), line[1024], *c;
    FILE *f;
    session *s;
    int rc = MSP_SUCCESS;
    for (c = path; *c; c++) if (*c == '\\') *c = '/';
    pthread_mutex_lock(&lock);
    s = find(sessionId);
    if (!s) rc = MSP_ERROR_INVALID_HANDLE;
    else if (!(f = fopen(path, "r"))) rc = MSP_ERROR_OPEN_FILE;
    else {
        while (fgets(line, sizeof line, f)) {
            char *t = line;
            if (!strncmp(t, "\xEF\xBB\xBF", 3)) t += 3;
            t[strcspn(t, "\r\n")] = 0;
            while (*t == ' ' || *t == '\t') t++;
            if (!*t || *t == '#') continue;
            s->phrases = realloc(s->phrases, sizeof(char *) * (s->nphrases + 1));
            s->phrases[s->nphrases++] = strdup(t);
        }
        fclose(f);
    }
    pthread_mutex_unlock(&lock);
    free(path);
    return rc;
}

int QISRAudioWrite(const uint16_t *sessionId, const uint8_t *data, int len, int audioStatus, int *epStatus, int *recStatus)
{
    session *s;
    int frame, i, rc = MSP_SUCCESS;
    pthread_mutex_lock(&lock);
    s = find(sessionId);
    if (!s) rc = MSP_ERROR_INVALID_HANDLE;
    else if (len < 0 || (len > 0 && !data)) rc = MSP_ERROR_INVALID_PARA;
    else {
        const int16_t *pcm = (const int16_t *)data;
        int samples = len / 2;
        frame = s->rate / 100; /* 10 ms */
        for (i = 0; i + frame <= samples && s->ep != EP_AFTER_SPEECH; i += frame) {
            double sum = 0;
            for (int k = 0; k < frame; k++) sum += (double)pcm[i + k] * pcm[i + k];
            int voiced = sqrt(sum / frame) > VOICED_RMS;
            s->total_ms += 10;
            if (s->ep == EP_LOOKING) {
                s->voiced_ms = voiced ? s->voiced_ms + 10 : 0;
                if (s->voiced_ms >= SPEECH_START_MS) { s->ep = EP_IN_SPEECH; s->speech_ms = s->voiced_ms; }
                else if (s->total_ms >= NO_SPEECH_MS) s->ep = EP_TIMEOUT;
            } else if (s->ep == EP_IN_SPEECH) {
                s->speech_ms += 10;
                s->silent_ms = voiced ? 0 : s->silent_ms + 10;
                if (s->silent_ms >= SPEECH_END_MS) s->ep = EP_AFTER_SPEECH;
                else if (s->speech_ms >= MAX_SPEECH_MS) s->ep = EP_MAX_SPEECH;
            }
        }
        if (epStatus) *epStatus = s->ep;
        if (recStatus) *recStatus = 0;
    }
    pthread_mutex_unlock(&lock);
    return rc;
}

static void append_escaped(char **buf, size_t *len, const char *text)
{
    for (; *text; text++) {
        const char *rep = *text == '&' ? "&amp;" : *text == '<' ? "&lt;" : *text == '>' ? "&gt;" : NULL;
        size_t n = rep ? strlen(rep) : 1;
        *buf = realloc(*buf, *len + n + 1);
        memcpy(*buf + *len, rep ? rep : text, n);
        *len += n;
        (*buf)[*len] = 0;
    }
}

static void append(char **buf, size_t *len, const char *text)
{
    size_t n = strlen(text);
    *buf = realloc(*buf, *len + n + 1);
    memcpy(*buf + *len, text, n + 1);
    *len += n;
}

const uint16_t *QISRGetResult(const uint16_t *sessionId)
{
    session *s;
    char *xml = NULL;
    size_t len = 0;
    const uint16_t *ret = NULL;
    pthread_mutex_lock(&lock);
    s = find(sessionId);
    if (s) {
        append(&xml, &len, "<result>");
        if (s->nphrases == 0)
            append(&xml, &len, "<interpretation><input>nomatch</input><instance><text></text></instance></interpretation>");
        for (int i = 0; i < s->nphrases && i < s->best; i++) {
            append(&xml, &len, "<interpretation><input>");
            append_escaped(&xml, &len, s->phrases[i]);
            append(&xml, &len, "</input><instance><text>");
            append_escaped(&xml, &len, s->phrases[i]);
            append(&xml, &len, "</text></instance></interpretation>");
        }
        append(&xml, &len, "</result>");
        free(s->result);
        s->result = to_utf16(xml);
        ret = s->result;
        free(xml);
    }
    pthread_mutex_unlock(&lock);
    return ret;
}

int QISRSessionEnd(const uint16_t *sessionId, const uint16_t *hints)
{
    session **p, *s;
    int rc = MSP_ERROR_INVALID_HANDLE;
    char *id = to_utf8(sessionId);
    pthread_mutex_lock(&lock);
    for (p = &sessions; *p; p = &(*p)->next) {
        if (strcmp((*p)->id, id) == 0) {
            s = *p;
            *p = s->next;
            for (int i = 0; i < s->nphrases; i++) free(s->phrases[i]);
            free(s->phrases);
            free(s->wid);
            free(s->result);
            free(s);
            rc = MSP_SUCCESS;
            break;
        }
    }
    pthread_mutex_unlock(&lock);
    free(id);
    return rc;
}

int QISRFini(void) { return MSP_SUCCESS; }
