/*
 * Stand-in for the Windows print spooler (winspool.Drv) on this machine: the entry points that
 * Talrora's RawPrinterHelper declares, with the same signatures.
 *
 * A printer exists when a folder of its name exists under the folder named by the environment
 * variable WINSPOOL_SPOOL_DIR. Each document's bytes are written unchanged to a new file in its
 * printer's folder. Built with gcc as libwinspool.Drv.so, the name .NET's loader probes for
 * "winspool.Drv" on Linux.
 */
#include <limits.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

typedef int BOOL;

typedef struct
{
    char *pDocName;
    char *pOutputFile;
    char *pDataType;
} DOCINFOA;

typedef struct
{
    char folder[PATH_MAX];
    FILE *document;
} PRINTER;

BOOL OpenPrinterA(const char *name, void **printer, void *defaults)
{
    const char *spool = getenv("WINSPOOL_SPOOL_DIR");
    char folder[PATH_MAX];
    struct stat info;
    PRINTER *opened;

    (void)defaults;
    *printer = NULL;
    if (!spool || !name || !*name || strchr(name, '/') || strcmp(name, ".") == 0 || strcmp(name, "..") == 0)
        return 0;
    snprintf(folder, sizeof folder, "%s/%s", spool, name);
    if (stat(folder, &info) != 0 || !S_ISDIR(info.st_mode))
        return 0;

    opened = calloc(1, sizeof *opened);
    strcpy(opened->folder, folder);
    *printer = opened;
    return 1;
}

BOOL ClosePrinter(void *printer)
{
    PRINTER *opened = printer;

    if (!opened)
        return 0;
    if (opened->document)
        fclose(opened->document);
    free(opened);
    return 1;
}

/* Returns the job's number; each document gets a new file named after it. */
int StartDocPrinterA(void *printer, int level, DOCINFOA *docInfo)
{
    static int job;
    PRINTER *opened = printer;
    char path[PATH_MAX + 32];
    int fd;

    (void)level;
    (void)docInfo;
    if (!opened || opened->document)
        return 0;
    snprintf(path, sizeof path, "%s/job-XXXXXX", opened->folder);
    fd = mkstemp(path);
    if (fd < 0)
        return 0;
    opened->document = fdopen(fd, "wb");
    return ++job;
}

BOOL EndDocPrinter(void *printer)
{
    PRINTER *opened = printer;

    if (!opened || !opened->document)
        return 0;
    fclose(opened->document);
    opened->document = NULL;
    return 1;
}

BOOL StartPagePrinter(void *printer)
{
    return printer && ((PRINTER *)printer)->document;
}

BOOL EndPagePrinter(void *printer)
{
    return StartPagePrinter(printer);
}

BOOL WritePrinter(void *printer, const void *bytes, int count, int *written)
{
    PRINTER *opened = printer;

    *written = 0;
    if (!opened || !opened->document || count < 0)
        return 0;
    *written = (int)fwrite(bytes, 1, (size_t)count, opened->document);
    return *written == count;
}
