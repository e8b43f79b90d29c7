/*
 * A stand-in for PPSignToolSDK.dll and its signature pad, which can't be had here: not the vendor's
 * SDK. stubs/PPSignToolSDK.targets builds it as PPSignToolSDK.dll.so, the name under which .NET on
 * Linux finds the DllImports of src/ImportDll.cs. It exports every entry point declared there, the
 * five families forwarding to one implementation, and does the SDK's work for real: the strokes,
 * the BMP file, the Base64 text.
 *
 * The pad is a folder: $PPSIGN_PAD, else the current one. InitialDevice reads its pad.txt, a line each:
 *   WORD VALUE             what the pad says of itself: pad, pen, version, vendor, product, driver,
 *                          status (a number), x, y, pressure (MIN MAX)
 *   BTN X Y PRESS END TIME one pen packet in canvas pixels (END 1 ends a stroke), TIME the rest
 *   button N               the pad's button N is pressed: the status callback is called with N
 * It keeps one state for each DEVICE_TYPE_ID; a call on a device that is not open returns -1.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <limits.h>

enum { HW_GET_STATUS = 1, HW_GET_AXIS_X, HW_GET_AXIS_Y, HW_GET_PRESSURE, HW_GET_VENDOR, HW_GET_PRODUCT, HW_GET_DRV_VER };
enum { PAD_ID_LENGTH = 10, VERSION_LENGTH = 8 };

typedef struct { int btn, x, y, press, end; } report; /* tagPACKETS */
typedef struct { int axMin, axMax; } axis;            /* tagPPAXIS */
typedef struct { report r; char time[80]; } packet;
typedef struct { packet *p; int n; } packets;

typedef struct {
    char *pad, *end, *next, *calibration; /* pad.txt, its lines NUL-ended; the next one unread */
    packets signature, decoded;
    int width, height, red, green, blue, pen_width, pen_style, clip, hor_margin, ver_margin;
    void (*status)(int);
} device;

static device devices[6];
static const char B64[] = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";

static device *open_device(int id)
{
    return (unsigned)id < 6 && devices[id].pad ? &devices[id] : NULL;
}

static const char *pad_file(const char *name)
{
    static char path[PATH_MAX];
    const char *folder = getenv("PPSIGN_PAD");
    snprintf(path, sizeof path, "%s/%s", folder ? folder : ".", name);
    return path;
}

static char *read_file(const char *path, long *length)
{
    FILE *f = fopen(path, "rb");
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    *length = ftell(f);
    rewind(f);
    char *data = malloc(*length + 1);
    *length = fread(data, 1, *length, f);
    data[*length] = 0;
    fclose(f);
    return data;
}

static int write_file(const char *path, const char *data, size_t length)
{
    FILE *f = fopen(path, "wb");
    if (!f) return -1;
    int written = fwrite(data, 1, length, f) == length;
    return fclose(f) == 0 && written ? 0 : -1;
}

/* UTF-16 text, as CharSet.Unicode passes a StringBuilder, to new UTF-8 text. */
static char *utf8(const uint16_t *s)
{
    size_t n = 0;
    while (s[n]) n++;
    char *out = malloc(3 * n + 1), *o = out;
    for (size_t i = 0; i < n; i++) {
        unsigned c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        if (c < 0x80) { *o++ = c; continue; }
        int more = c < 0x800 ? 1 : c < 0x10000 ? 2 : 3;
        *o++ = (0xF0 << (3 - more) & 0xFF) | c >> (6 * more); /* lead byte 110, 1110 or 11110 */
        while (more--) *o++ = 0x80 | (c >> (6 * more) & 0x3F);
    }
    *o = 0;
    return out;
}

/* UTF-8 text into a UTF-16 buffer. */
static void utf16(const char *s, uint16_t *o)
{
    while (*s) {
        unsigned c = (unsigned char)*s++, more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        c &= more ? 0x3F >> more : 0x7F;
        while (more-- && *s) c = c << 6 | (*s++ & 0x3F);
        if (c >= 0x10000) {
            c -= 0x10000;
            *o++ = 0xD800 | c >> 10;
            c = 0xDC00 | (c & 0x3FF);
        }
        *o++ = c;
    }
    *o = 0;
}

/* A pad.txt value of an open device: the rest of the line that starts with word, or NULL. */
static const char *pad_value(device *d, const char *word)
{
    size_t n = strlen(word);
    for (char *l = d ? d->pad : NULL; l && l < d->end; l += strlen(l) + 1)
        if (!strncmp(l, word, n) && l[n] == ' ') return l + n + 1;
    return NULL;
}

static int parse_packet(const char *line, packet *p)
{
    int n = -1;
    report *r = &p->r;
    if (sscanf(line, "%d %d %d %d %d %n", &r->btn, &r->x, &r->y, &r->press, &r->end, &n) < 5 || n < 0) return 0;
    snprintf(p->time, sizeof p->time, "%s", line + n);
    return 1;
}

static void write_packet(FILE *f, const packet *p)
{
    fprintf(f, "%d %d %d %d %d %s\n", p->r.btn, p->r.x, p->r.y, p->r.press, p->r.end, p->time);
}

static void add_packet(packets *list, const packet *p)
{
    list->p = realloc(list->p, (list->n + 1) * sizeof *list->p);
    list->p[list->n++] = *p;
}

static void clear_packets(packets *list)
{
    free(list->p);
    list->p = NULL;
    list->n = 0;
}

static int32_t close_device(int id)
{
    device *d = open_device(id);
    if (!d) return -1;
    free(d->pad);
    clear_packets(&d->signature);
    clear_packets(&d->decoded);
    memset(d, 0, sizeof *d);
    return 0;
}

static int initial_device(int id)
{
    long length;
    char *pad = (unsigned)id < 6 ? read_file(pad_file("pad.txt"), &length) : NULL;
    if (!pad) return 0;
    close_device(id);
    device *d = &devices[id];
    for (char *c = pad; c < pad + length; c++)
        if (*c == '\n' || *c == '\r') *c = 0;
    d->pad = d->next = pad;
    d->end = pad + length;
    d->pen_width = 1;
    return 1;
}

static int64_t set_canvas_size(int id, int x, int y, int width, int height)
{
    device *d = open_device(id);
    if (!d || width < 1 || height < 1) return -1;
    (void)x, (void)y; /* where the canvas stands in its window: the stand-in draws in none */
    d->width = width;
    d->height = height;
    return 0;
}

static int set_pen_color(int id, unsigned red, unsigned green, unsigned blue)
{
    device *d = open_device(id);
    if (!d || red > 255 || green > 255 || blue > 255) return -1;
    d->red = red, d->green = green, d->blue = blue;
    return 0;
}

static int set_pen_width(int id, unsigned width)
{
    device *d = open_device(id);
    if (!d || width < 1) return -1;
    d->pen_width = width;
    return 0;
}

static int set_pen_style(int id, unsigned style)
{
    device *d = open_device(id);
    if (!d) return -1;
    d->pen_style = style;
    return 0;
}

static int set_clip(int id, int clip, unsigned hor_margin, unsigned ver_margin)
{
    device *d = open_device(id);
    if (!d) return -1;
    d->clip = clip, d->hor_margin = hor_margin, d->ver_margin = ver_margin;
    return 0;
}

static void put32(unsigned char *at, uint32_t value)
{
    for (int i = 0; i < 4; i++) at[i] = value >> (8 * i);
}

/* Draws the strokes on a white canvas and writes it as a 24-bit BMP: format 0, the one written. */
static int save_drawing(device *d, const packets *list, unsigned format, const uint16_t *name, int dpi)
{
    if (format != 0 || d->width < 1) return -1;
    int w = d->width, h = d->height, left = w, top = h, right = -1, bottom = -1, low, high;
    const char *pressure = pad_value(d, "pressure");
    int by_pressure = d->pen_style && pressure && sscanf(pressure, "%d %d", &low, &high) == 2 && high > 0;
    unsigned char *pixels = malloc((size_t)w * h * 3);
    memset(pixels, 255, (size_t)w * h * 3);
    for (int i = 0; i < list->n; i++) {
        const report *to = &list->p[i].r, *from = i && !list->p[i - 1].r.end ? &list->p[i - 1].r : to;
        int pen = d->pen_width; /* with a pressure pen, at the PRESS of the packet the segment ends at */
        if (by_pressure) pen = pen * to->press / high > 1 ? pen * to->press / high : 1;
        int dx = to->x - from->x, dy = to->y - from->y, steps = abs(dx) > abs(dy) ? abs(dx) : abs(dy);
        for (int s = 0; s <= steps; s++) {
            int cx = from->x + (steps ? (2 * dx * s + (dx < 0 ? -steps : steps)) / (2 * steps) : 0);
            int cy = from->y + (steps ? (2 * dy * s + (dy < 0 ? -steps : steps)) / (2 * steps) : 0);
            for (int y = cy - (pen - 1) / 2; y <= cy + pen / 2; y++)
                for (int x = cx - (pen - 1) / 2; x <= cx + pen / 2; x++) {
                    if (x < 0 || y < 0 || x >= w || y >= h) continue;
                    unsigned char *p = pixels + ((size_t)y * w + x) * 3;
                    p[0] = d->blue, p[1] = d->green, p[2] = d->red;
                    if (x < left) left = x;
                    if (x > right) right = x;
                    if (y < top) top = y;
                    if (y > bottom) bottom = y;
                }
        }
    }
    if (!d->clip || right < 0) left = 0, top = 0, right = w - 1, bottom = h - 1;
    else {
        left = left > d->hor_margin ? left - d->hor_margin : 0;
        top = top > d->ver_margin ? top - d->ver_margin : 0;
        right = w - 1 - right > d->hor_margin ? right + d->hor_margin : w - 1;
        bottom = h - 1 - bottom > d->ver_margin ? bottom + d->ver_margin : h - 1;
    }
    int cw = right - left + 1, ch = bottom - top + 1, row = (cw * 3 + 3) & ~3, ppm = (dpi * 10000 + 127) / 254;
    unsigned char *bmp = calloc(1, 54 + (size_t)row * ch);
    bmp[0] = 'B', bmp[1] = 'M', bmp[26] = 1, bmp[28] = 24;
    put32(bmp + 2, 54 + row * ch), put32(bmp + 10, 54), put32(bmp + 14, 40), put32(bmp + 18, cw);
    put32(bmp + 22, ch), put32(bmp + 34, row * ch), put32(bmp + 38, ppm), put32(bmp + 42, ppm);
    for (int y = 0; y < ch; y++) /* bottom-up rows */
        memcpy(bmp + 54 + (size_t)(ch - 1 - y) * row, pixels + ((size_t)(top + y) * w + left) * 3, cw * 3);
    char *path = utf8(name);
    int result = write_file(path, (char *)bmp, 54 + (size_t)row * ch);
    free(path), free(bmp), free(pixels);
    return result;
}

static int save_drawing_image(int id, unsigned format, const uint16_t *name, int dpi)
{
    device *d = open_device(id);
    return d ? save_drawing(d, &d->signature, format, name, dpi) : -1;
}

/* The next packet line of pad.txt; a button line on the way goes to the status callback. */
static int get_packets(int id, report *out)
{
    device *d = open_device(id);
    if (!d) return -1;
    while (d->next < d->end) {
        char *line = d->next;
        int button;
        packet p;
        d->next += strlen(line) + 1;
        if (sscanf(line, "button %d", &button) == 1) {
            if (d->status) d->status(button);
        } else if (parse_packet(line, &p)) {
            add_packet(&d->signature, &p);
            *out = p.r;
            return 1;
        }
    }
    return 0;
}

static int total_packets(int id)
{
    device *d = open_device(id);
    return d ? d->signature.n : -1;
}

static int clear(int id)
{
    device *d = open_device(id);
    if (!d) return -1;
    clear_packets(&d->signature);
    return 0;
}

static void about_box(const char *family)
{
    printf("%s: the stand-in for PPSignToolSDK.dll, not the vendor's SDK\n", family);
    fflush(stdout);
}

/* The Base64 of the signature's packets, written as pad.txt packet lines. */
static char *base64_encode(int id, unsigned format)
{
    device *d = open_device(id);
    if (!d || format != 0) return NULL;
    char *text;
    size_t n;
    FILE *f = open_memstream(&text, &n);
    for (int i = 0; i < d->signature.n; i++) write_packet(f, &d->signature.p[i]);
    fclose(f);
    char *out = malloc(4 * ((n + 2) / 3) + 1), *o = out;
    for (size_t i = 0; i < n; i += 3) {
        uint32_t v = (unsigned char)text[i] << 16 | (i + 1 < n ? (unsigned char)text[i + 1] << 8 : 0) | (i + 2 < n ? (unsigned char)text[i + 2] : 0);
        *o++ = B64[v >> 18], *o++ = B64[v >> 12 & 63];
        *o++ = i + 1 < n ? B64[v >> 6 & 63] : '=';
        *o++ = i + 2 < n ? B64[v & 63] : '=';
    }
    *o = 0;
    free(text);
    return out;
}

/* Base64 text to new text, or NULL where it is not Base64 of text. */
static char *base64_text(const char *s)
{
    size_t n = strlen(s), k = 0;
    int bits = 0, padding = 0;
    uint32_t v = 0;
    if (n % 4) return NULL;
    char *out = malloc(n / 4 * 3 + 1);
    for (size_t i = 0; i < n; i++) {
        const char *c = strchr(B64, s[i]);
        if (s[i] == '=' && i + 2 >= n) padding++;
        else if (!c || padding) return free(out), NULL;
        else {
            v = v << 6 | (c - B64), bits += 6;
            if (bits >= 8) bits -= 8, out[k++] = v >> bits & 0xFF;
        }
    }
    out[k] = 0;
    if (strlen(out) != k) return free(out), NULL;
    return out;
}

static int base64_decode(int id, unsigned format, const uint16_t *encoded, const uint16_t *save_file)
{
    device *d = open_device(id);
    if (!d) return -1;
    char *s = utf8(encoded), *text = base64_text(s);
    packets list = { 0 };
    packet p;
    int ok = text != NULL;
    for (char *line = text, *next; ok && line; line = next) {
        if ((next = strchr(line, '\n'))) *next++ = 0;
        if (*line && (ok = parse_packet(line, &p))) add_packet(&list, &p);
    }
    free(s), free(text);
    if (!ok) return clear_packets(&list), -1;
    clear_packets(&d->decoded);
    d->decoded = list;
    return save_drawing(d, &d->decoded, format, save_file, 0);
}

static int total_decoded(int id)
{
    device *d = open_device(id);
    return d ? d->decoded.n : -1;
}

static int decoded_data(int id, int index, int type)
{
    device *d = open_device(id);
    if (!d || index < 0 || index >= d->decoded.n) return -1;
    report *r = &d->decoded.p[index].r;
    switch (type) {
    case HW_GET_STATUS: return r->btn;
    case HW_GET_AXIS_X: return r->x;
    case HW_GET_AXIS_Y: return r->y;
    case HW_GET_PRESSURE: return r->press;
    default: return -1;
    }
}

static char *ink_point_time(int id, int index)
{
    device *d = open_device(id);
    return d && index >= 0 && index < d->decoded.n ? strdup(d->decoded.p[index].time) : NULL;
}

/* getDeviceInfo: status as a pointer-sized number, an axis as tagPPAXIS, the rest as text. */
static int get_device_info(int id, int index, void *out)
{
    static const char *const words[] = { "", "status", "x", "y", "pressure", "vendor", "product", "driver" };
    const char *value = index >= HW_GET_STATUS && index <= HW_GET_DRV_VER ? pad_value(open_device(id), words[index]) : NULL;
    axis *range = out;
    if (!value) return -1;
    if (index == HW_GET_STATUS) *(intptr_t *)out = atol(value);
    else if (index > HW_GET_PRESSURE) strcpy(out, value);
    else if (sscanf(value, "%d %d", &range->axMin, &range->axMax) != 2) return -1;
    return 0;
}

/* A pad.txt value, at most length characters of it, into out. */
static int copy_value(int id, const char *word, char *out, int length)
{
    const char *value = pad_value(open_device(id), word);
    if (!value) return -1;
    snprintf(out, length + 1, "%s", value);
    return 0;
}

static int get_pen_id(int id, char *buffer, unsigned buffer_length, unsigned *id_length)
{
    const char *value = pad_value(open_device(id), "pen");
    if (!value) return -1;
    *id_length = strlen(value);
    if (*id_length >= buffer_length) return -1;
    memcpy(buffer, value, *id_length + 1);
    return 0;
}

/* The pad's screen is screen.txt in the pad folder. */
static int display_version(int id, int show)
{
    device *d = open_device(id);
    const char *version = pad_value(d, "version");
    if (!d || (show && !version)) return -1;
    return write_file(pad_file("screen.txt"), show ? version : "", show ? strlen(version) : 0);
}

static int begin_calibrate(int id)
{
    device *d = open_device(id);
    if (!d) return -1;
    d->calibration = d->next;
    return 0;
}

/* Keeps the packets received since BeginCalibrate in calibration.txt, or drops them. */
static int end_calibrate(int id, int keep)
{
    device *d = open_device(id);
    if (!d || !d->calibration) return -1;
    FILE *f = keep ? fopen(pad_file("calibration.txt"), "w") : NULL;
    packet p;
    if (keep && !f) return -1;
    for (char *line = d->calibration; f && line < d->next; line += strlen(line) + 1)
        if (parse_packet(line, &p)) write_packet(f, &p);
    d->calibration = NULL;
    return f && fclose(f) ? -1 : 0;
}

static int set_led(int id, const char *state)
{
    return open_device(id) ? write_file(pad_file("led.txt"), state, strlen(state)) : -1;
}

static int copy_to_pad(int id, const uint16_t *source, const char *name)
{
    long length;
    char *path = utf8(source), *data = open_device(id) ? read_file(path, &length) : NULL;
    int result = data ? write_file(pad_file(name), data, length) : -1;
    free(path), free(data);
    return result;
}

static const char *data_slot(int index)
{
    static char name[32];
    snprintf(name, sizeof name, "data%d", index);
    return name;
}

static int read_device_data(int id, uint16_t *path_out, int index)
{
    char *path = open_device(id) ? realpath(pad_file(data_slot(index)), NULL) : NULL;
    if (!path) return -1;
    utf16(path, path_out);
    free(path);
    return 0;
}

static int clear_device_data(int id, int index)
{
    return open_device(id) && remove(pad_file(data_slot(index))) == 0 ? 0 : -1;
}

static int status_callback(int id, void (*status)(int))
{
    device *d = open_device(id);
    if (!d) return -1;
    d->status = status;
    return 0;
}

#define COMMON_EXPORTS(F) \
    int64_t F##_UnInitialDevice(int id) { return close_device(id); } \
    int64_t F##_SetCanvasSize(int id, int x, int y, int w, int h) { return set_canvas_size(id, x, y, w, h); } \
    int F##_SetPenColor(int id, unsigned r, unsigned g, unsigned b) { return set_pen_color(id, r, g, b); } \
    int F##_SetPenWidth(int id, unsigned width) { return set_pen_width(id, width); } \
    int F##_SetSaveCenterImageClip(int id, int clip, unsigned h, unsigned v) { return set_clip(id, clip, h, v); } \
    int F##_getPackets(int id, report *out) { return get_packets(id, out); } \
    int F##_GetTotalPacketsNumber(int id) { return total_packets(id); } \
    int F##_Clear(int id) { return clear(id); } \
    int F##_SaveDrawingImage(int id, unsigned format, const uint16_t *name, int dpi) { return save_drawing_image(id, format, name, dpi); } \
    char *F##_PacketsBase64Encode(int id, unsigned format) { return base64_encode(id, format); } \
    void F##_PacketsBase64EncodeFree(int id, char *text) { (void)id; free(text); } \
    int F##_Base64Decode(int id, unsigned format, const uint16_t *text, const uint16_t *file) { return base64_decode(id, format, text, file); } \
    int F##_GetTotalDecodePacketsNumber(int id) { return total_decoded(id); } \
    int F##_GetDecodePacketsData(int id, int index, int type) { return decoded_data(id, index, type); } \
    char *F##_GetInkPointTime(int id, int index) { return ink_point_time(id, index); } \
    void F##_FreeInkPointTime(int id, char *time) { (void)id; free(time); } \
    void F##_AboutBox(void) { about_box(#F); }

/* PPL10B, PPMouse and PPNature open with a handle, PPL398 and PPL500 with the canvas and a BOOL. */
#define HANDLE_EXPORTS(F) \
    void *F##_InitialDevice(int id, void *hWnd) { (void)hWnd; return initial_device(id) ? &devices[id] : NULL; }
#define CANVAS_EXPORTS(F) \
    int F##_InitialDevice(int id, void *hWnd, int x, int y, int w, int h) \
    { (void)hWnd; return initial_device(id) && (set_canvas_size(id, x, y, w, h), 1); }
#define STYLE_EXPORTS(F) \
    int F##_SetPenStyle(int id, unsigned style) { return set_pen_style(id, style); }
#define INFO_EXPORTS(F) \
    int F##_getDeviceInfo(int id, int index, void *out) { return get_device_info(id, index, out); }
#define PAD_EXPORTS(F) \
    int F##_GetHWPadID(int id, char *pad) { return copy_value(id, "pad", pad, PAD_ID_LENGTH); } \
    int F##_GetHWVersionID(int id, char *version) { return copy_value(id, "version", version, VERSION_LENGTH); } \
    int F##_GetHWPenID(int id, char *buffer, unsigned length, unsigned *id_length) { return get_pen_id(id, buffer, length, id_length); } \
    int F##_DisplayHWVersion(int id, int show) { return display_version(id, show); } \
    int F##_BeginCalibrate(int id) { return begin_calibrate(id); } \
    int F##_EndCalibrate(int id, int keep) { return end_calibrate(id, keep); } \
    int F##_OpenLed(int id) { return set_led(id, "on"); } \
    int F##_CloseLed(int id) { return set_led(id, "off"); } \
    int F##_SaveDeviceData(int id, const uint16_t *path, int index) { return copy_to_pad(id, path, data_slot(index)); } \
    int F##_ReadDeviceData(int id, uint16_t *path, int index) { return read_device_data(id, path, index); } \
    int F##_ClearDeviceData(int id, int index) { return clear_device_data(id, index); } \
    int F##_SaveDeviceImage(int id, const uint16_t *image) { return copy_to_pad(id, image, "image"); } \
    int F##_SignatureStatusCallback(int id, void (*status)(int)) { return status_callback(id, status); }

COMMON_EXPORTS(PPL10B) HANDLE_EXPORTS(PPL10B) STYLE_EXPORTS(PPL10B)
COMMON_EXPORTS(PPL398) CANVAS_EXPORTS(PPL398) STYLE_EXPORTS(PPL398) INFO_EXPORTS(PPL398) PAD_EXPORTS(PPL398)
COMMON_EXPORTS(PPL500) CANVAS_EXPORTS(PPL500) STYLE_EXPORTS(PPL500) INFO_EXPORTS(PPL500) PAD_EXPORTS(PPL500)
COMMON_EXPORTS(PPMouse) HANDLE_EXPORTS(PPMouse)
COMMON_EXPORTS(PPNature) HANDLE_EXPORTS(PPNature) STYLE_EXPORTS(PPNature) INFO_EXPORTS(PPNature)
