/*
 * Stand-in for CheckRecord.dll, the payment check (StartCheckRecord). There is no payment service
 * here, so it always answers unpaid (0). When $CHECKRECORD_LOG names a file, each call is noted
 * there, so that a run can see the check was reached.
 */
#include <stdio.h>
#include <stdlib.h>

int StartCheckRecord(int tip, void *appHandle)
{
    const char *log = getenv("CHECKRECORD_LOG");
    FILE *f = log ? fopen(log, "a") : NULL;
    if (f) {
        fprintf(f, "StartCheckRecord tip=%d: unpaid\n", tip ? 1 : 0);
        fclose(f);
    }
    return 0;
}
