/*
 * Stand-in for the Windows system calls that FunctionLibrary makes: the named mutex of
 * Kernel32.dll (OpenMutex, CreateMutex) and the layered-window calls of user32.dll and gdi32.dll.
 * A named mutex is a lock file in the temporary folder, held with flock for as long as the
 * process that created it lives. The window calls stand in for Windows' window compositor, which
 * is not rebuilt: they hand out placeholder handles and UpdateLayeredWindow reports what it was
 * given on standard error.
 */
#include <errno.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/file.h>
#include <unistd.h>

typedef struct { int32_t x, y; } POINT;
typedef struct { int32_t cx, cy; } SIZE;
typedef struct { uint8_t BlendOp, BlendFlags, SourceConstantAlpha, AlphaFormat; } BLENDFUNCTION;

static void *const PLACEHOLDER = (void *)1;

static void mutex_path(const char *name, char *path, size_t size)
{
    const char *dir = getenv("TMPDIR");
    int start = snprintf(path, size, "%s/", dir && *dir ? dir : "/tmp");
    snprintf(path + start, size - start, "%s.mutex", name);
    /* A '/' or '\' in the name, as in "Global\name", stays part of the file's name. */
    for (char *c = path + start; *c; c++)
        if (*c == '/' || *c == '\\')
            *c = '_';
}

/* A handle while a live process holds the name, NULL otherwise. */
void *OpenMutex(uint32_t access, int inherit, const char *name)
{
    char path[4096];
    mutex_path(name, path, sizeof path);
    int fd = open(path, O_RDWR | O_CLOEXEC);
    if (fd < 0)
        return NULL;
    if (flock(fd, LOCK_EX | LOCK_NB) == 0) {
        close(fd); /* no holder is left: the name is free */
        return NULL;
    }
    return (void *)(intptr_t)fd;
}

/* Holds the name until this process ends; the descriptor is the handle. */
void *CreateMutex(void *attributes, int initialOwner, const char *name)
{
    char path[4096];
    mutex_path(name, path, sizeof path);
    int fd = open(path, O_RDWR | O_CREAT | O_CLOEXEC, 0666);
    if (fd < 0)
        return NULL;
    if (flock(fd, LOCK_SH) != 0) {
        close(fd);
        return NULL;
    }
    return (void *)(intptr_t)fd;
}

void *GetDC(void *window) { return PLACEHOLDER; }
int ReleaseDC(void *window, void *dc) { return 1; }
void *CreateCompatibleDC(void *dc) { return PLACEHOLDER; }
void *SelectObject(void *dc, void *object) { return PLACEHOLDER; }
int DeleteObject(void *object) { return 1; }
int DeleteDC(void *dc) { return 1; }

int UpdateLayeredWindow(void *window, void *dstDc, POINT *dst, SIZE *size, void *srcDc, POINT *src,
                        uint32_t key, BLENDFUNCTION *blend, uint32_t flags)
{
    fprintf(stderr, "UpdateLayeredWindow: size %dx%d at (%d, %d), alpha %u\n",
            size->cx, size->cy, dst->x, dst->y, blend->SourceConstantAlpha);
    return 1;
}
