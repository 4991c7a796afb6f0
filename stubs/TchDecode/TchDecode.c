/*
 * Stand-in for TchDecode.dll, which the reader calls to take one clip out of a book's audio
 * package (ReadMp3ByIndex). The package is laid out like the book's Image.data: an index of 8-byte
 * entries (Int32 offset, Int32 length, little-endian), then the clips; entry audioIndex is copied
 * to mp3FilePath. Returns 0, or -1 when the package, the entry or the output cannot be had.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>

static char *unix_path(const char *p)
{
    char *s = strdup(p ? p : ""), *c;
    for (c = s; *c; c++) if (*c == '\\') *c = '/';
    return s;
}

int32_t ReadMp3ByIndex(const char *tchFilePath, int32_t audioIndex, const char *mp3FilePath)
{
    char *in_path = unix_path(tchFilePath), *out_path = unix_path(mp3FilePath);
    FILE *in = fopen(in_path, "rb"), *out = NULL;
    int32_t entry[2];
    char *clip = NULL;
    int rc = -1;
    if (in && audioIndex >= 0 && fseek(in, (long)audioIndex * 8, SEEK_SET) == 0 && fread(entry, 4, 2, in) == 2
        && entry[0] >= 0 && entry[1] >= 0 && fseek(in, entry[0], SEEK_SET) == 0
        && (clip = malloc((size_t)entry[1] + 1)) && fread(clip, 1, (size_t)entry[1], in) == (size_t)entry[1]
        && (out = fopen(out_path, "wb")) && fwrite(clip, 1, (size_t)entry[1], out) == (size_t)entry[1])
        rc = 0;
    if (out) fclose(out);
    if (in) fclose(in);
    free(clip);
    free(in_path);
    free(out_path);
    return rc;
}
