/*
 * Stand-in for LitePrint's native printer library (libLitePrintNative-X64.so / -X32.so / -Arm32.so,
 * the maker's bridge to DNP-style dye-sublimation printers on USB; entry points as declared in
 * src/LitePrint NativeProcessorLinux*.cs). It simulates printers and writes each page it receives
 * to a folder. Built by src/LitePrint/LitePrint.csproj: gcc -shared -fPIC -o libLitePrintNative-<arch>.so printer.c
 *
 * Settings (environment variables, read when the library is first used):
 *   LITEPRINT_PRINTERS    printers, separated by ';', each "type:media:remaining:status" (numbers):
 *                         type   = PrinterTypes value (1 CV, 5 RX, 20 DS620, 30 DS820, 35 QW410 ...)
 *                         media  = GetMedia code (150 4x6, 200 3.5x5, 210 5x7, 310 6x8, 500 8x10, 510 8x12 ...)
 *                         remaining = prints left on the media, status = GetStatus code (0 idle, 1 printing,
 *                         1000 cover open, 1100 paper end, 1200 ribbon end, 1300 paper jam ... 2900)
 *                         default "20:150:400:0" (one DS620 with 4x6 media, 400 prints left, idle);
 *                         serial numbers are STANDIN1, STANDIN2 ... (by position)
 *   LITEPRINT_PRINTERS_FILE  when set, a file holding printers in the same form, read again each time the
 *                         device list is asked for (about every second): editing it plugs printers in, unplugs
 *                         them or changes their media and status while the program runs (a change starts the
 *                         printers afresh); no file, no printers. LITEPRINT_PRINTERS is then not used
 *   LITEPRINT_OUTPUT_DIR  folder for the received pages (read at each page), default /tmp/liteprint-pages;
 *                         each page is <serial>-<pid>-<n>.ppm (colour image of the C, M, Y planes, the
 *                         settings it was sent with in a comment line)
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <sys/stat.h>

#define MAX_PRINTERS 8

typedef struct {
    int type, media, remaining, status, counter;
    int resolution, overcoat, cutter, media_size, retry, qty, decurl, standby;
    char serial[32], full_cutter[64];
} printer_t;

static printer_t printers[MAX_PRINTERS];
static int printer_count = -1;
static int pages;

/* takes the printers of text */
static void load(const char *text)
{
    char spec[512];
    snprintf(spec, sizeof spec, "%s", text);
    int count = 0;
    for (char *save, *p = strtok_r(spec, ";\n", &save); p && count < MAX_PRINTERS; p = strtok_r(NULL, ";\n", &save)) {
        printer_t *pr = &printers[count];
        memset(pr, 0, sizeof *pr);
        if (sscanf(p, "%d:%d:%d:%d", &pr->type, &pr->media, &pr->remaining, &pr->status) < 1) continue;
        pr->qty = 1;
        snprintf(pr->serial, sizeof pr->serial, "STANDIN%d", count + 1);
        count++;
    }
    printer_count = count;
}

static void init(void)
{
    const char *file = getenv("LITEPRINT_PRINTERS_FILE");
    if (file && *file) {
        static char last[512];
        char text[512] = "";
        FILE *f = fopen(file, "r");
        if (f) { text[fread(text, 1, sizeof text - 1, f)] = 0; fclose(f); }
        if (printer_count < 0 || strcmp(text, last) != 0) { snprintf(last, sizeof last, "%s", text); load(text); }
        return;
    }
    if (printer_count >= 0) return;
    const char *env = getenv("LITEPRINT_PRINTERS");
    load(env && *env ? env : "20:150:400:0");
}

static printer_t *get(int device)
{
    if (printer_count < 0) init();
    return device >= 0 && device < printer_count ? &printers[device] : NULL;
}

static int put(char *buffer, int size, const char *s)
{
    if (!buffer || size <= 0) return 0;
    snprintf(buffer, size, "%s", s);
    return 1;
}

#define SETTER(name, field) int name(int device, int value) { printer_t *p = get(device); if (!p) return 0; p->field = value; return 1; }
SETTER(SetResolution, resolution)
SETTER(SetOvercoatFinish, overcoat)
SETTER(SetCutterMode, cutter)
SETTER(SetMediaSize, media_size)
SETTER(SetRetryControl, retry)
SETTER(SetQTY, qty)
SETTER(SetDecurlCtrl, decurl)
SETTER(SetStandbyTime, standby)

int GetDeviceList(void) { init(); return printer_count; }
int IsDeviceConnected(int device) { return get(device) != NULL; }
int GetPrinterType(int device) { printer_t *p = get(device); return p ? p->type : 0; }
int GetMedia(int device) { printer_t *p = get(device); return p ? p->media : 0; }
int GetMediaCounter(int device) { printer_t *p = get(device); return p ? p->remaining : 0; }
int GetStatus(int device) { printer_t *p = get(device); return p ? p->status : -1; }
int GetCounterL(int device) { printer_t *p = get(device); return p ? p->counter : 0; }
int GetRfidMediaClass(int device) { return get(device) ? 1 : 0; }

int GetSerialNo(int device, char *buffer, int size) { printer_t *p = get(device); return p && put(buffer, size, p->serial); }
int GetFirmwareVersion(int device, char *buffer, int size) { return get(device) && put(buffer, size, "FW STD 01.00"); }
int GetColorDataVersion(int device, char *buffer, int size) { return get(device) && put(buffer, size, "STANDIN 01.00"); }
int GetMediaLotNo(int device, char *buffer, int size) { return get(device) && put(buffer, size, "STANDIN"); }
int GetFreeBuffer(int device, char *buffer, int size) { return get(device) && put(buffer, size, "FBP2"); }

int GetMediaCounterH(int device, char *buffer, int size)
{
    printer_t *p = get(device);
    char s[32];
    if (!p) return 0;
    snprintf(s, sizeof s, "MCH %d", p->remaining);
    return put(buffer, size, s);
}

int SetFullCutterSetUp(int device, const char *buffer, int size)
{
    printer_t *p = get(device);
    if (!p || !buffer) return 0;
    snprintf(p->full_cutter, sizeof p->full_cutter, "%.*s", size, buffer);
    return 1;
}

/* colour management is left to the real library: the pixels are copied as they are */
int ApplyIcmProfiles(const void *inputIcm, const void *outputIcm, const void *input, void *output, int scanline, int width, int height)
{
    (void)inputIcm; (void)outputIcm; (void)width;
    if (!input || !output) return 0;
    memcpy(output, input, (size_t)scanline * height);
    return 1;
}

/* each plane is an 8-bit bitmap: header (data offset at 10, width at 18, height at 22), rows bottom-up */
static int read_int(const unsigned char *b, int at) { return b[at] | b[at + 1] << 8 | b[at + 2] << 16 | b[at + 3] << 24; }

int SendImageData(int device, const unsigned char *c, const unsigned char *m, const unsigned char *y, int size)
{
    printer_t *p = get(device);
    if (!p || !c || !m || !y || size < 54) return 0;
    int offset = read_int(c, 10), width = read_int(c, 18), height = read_int(c, 22);
    if (width <= 0 || height <= 0 || offset + (long)width * height > size) return 0;

    const char *dir = getenv("LITEPRINT_OUTPUT_DIR");
    if (!dir || !*dir) dir = "/tmp/liteprint-pages";
    mkdir(dir, 0777);
    char path[1024];
    snprintf(path, sizeof path, "%s/%s-%d-%d.ppm", dir, p->serial, (int)getpid(), ++pages);
    FILE *f = fopen(path, "wb");
    if (!f) return 0;
    fprintf(f, "P6\n# qty=%d media_size=%d overcoat=%d cutter=%d\n%d %d\n255\n", p->qty, p->media_size, p->overcoat, p->cutter, width, height);
    unsigned char *row = malloc((size_t)width * 3);
    for (int r = height - 1; r >= 0; r--) {
        const long at = offset + (long)r * width;
        for (int x = 0; x < width; x++) {
            row[x * 3] = c[at + x];
            row[x * 3 + 1] = m[at + x];
            row[x * 3 + 2] = y[at + x];
        }
        fwrite(row, 3, width, f);
    }
    free(row);
    fclose(f);
    p->counter += p->qty;
    p->remaining = p->remaining > p->qty ? p->remaining - p->qty : 0;
    return 1;
}
