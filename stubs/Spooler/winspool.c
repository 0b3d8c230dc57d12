/* Stand-in for the Windows print spooler (winspool.drv): the calls SysLib.Components.PrintDirect
   declares, with which EscapeCommandPrinter sends a RAW job. A printer is a file <printer name>.prn
   in the folder named by TELRETOR_PRINTER_DIR; the bytes of each job are appended to it. Without the
   variable, or without the file, the printer does not exist and OpenPrinter fails. Mono finds this
   library as libwinspool.drv.so beside the assembly that imports winspool.drv. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>

int32_t OpenPrinter(const char *printerName, void **printer, int32_t defaults)
{
    const char *dir = getenv("TELRETOR_PRINTER_DIR");
    char path[4096];
    FILE *file;

    (void)defaults;
    if (dir == NULL || printerName == NULL || printer == NULL)
        return 0;
    snprintf(path, sizeof path, "%s/%s.prn", dir, printerName);
    file = fopen(path, "r+b");
    if (file == NULL)
        return 0;
    fseek(file, 0, SEEK_END);
    *printer = file;
    return 1;
}

int32_t StartDocPrinter(void *printer, int32_t level, void *docInfo)
{
    (void)docInfo;
    return printer != NULL && level == 1;
}

int32_t StartPagePrinter(void *printer)
{
    return printer != NULL;
}

int32_t WritePrinter(void *printer, const unsigned char *data, int32_t length, int32_t *written)
{
    size_t count;

    if (printer == NULL || data == NULL || length < 0)
        return 0;
    count = fwrite(data, 1, (size_t)length, (FILE *)printer);
    if (written != NULL)
        *written = (int32_t)count;
    return count == (size_t)length;
}

int32_t EndPagePrinter(void *printer)
{
    return printer != NULL && fflush((FILE *)printer) == 0;
}

int32_t EndDocPrinter(void *printer)
{
    return printer != NULL && fflush((FILE *)printer) == 0;
}

int32_t ClosePrinter(void *printer)
{
    return printer != NULL && fclose((FILE *)printer) == 0;
}
