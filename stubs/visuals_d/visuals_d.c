// Stand-in for the native visuals_d library: flattens an SVG-style point path into an evenly spaced polyline.
#include <math.h>
#include <stdlib.h>
#include <string.h>

typedef struct { double x, y; } V2d;
/* Command numbers (SVGPointType must use them): anchors are Line, Corner and Mirror (and Unknown); Control points lie
   off the curve between two anchors, so 0, 1, 2 or more controls give a line, quadratic, cubic or higher Bezier.
   After a Mirror anchor the next segment starts with the reflection of the control before it, as SVG's S/T do. */
enum { UNKNOWN, LINE, CORNER, CONTROL, MIRROR };

static double spacing;
static V2d *flat, *out;
static int flatN, flatCap, outN, outCap;

static void push(V2d **a, int *n, int *cap, V2d p)
{
    if (*n == *cap) { *cap = *cap ? *cap * 2 : 256; *a = realloc(*a, *cap * sizeof(V2d)); }
    (*a)[(*n)++] = p;
}

static void curve(const V2d *seg, int n)
{
    int steps = n == 2 ? 1 : 64;
    V2d t[n];
    for (int k = 1; k <= steps; k++) {
        double u = (double)k / steps;
        memcpy(t, seg, n * sizeof(V2d));
        for (int r = n - 1; r > 0; r--)
            for (int i = 0; i < r; i++) { t[i].x += (t[i + 1].x - t[i].x) * u; t[i].y += (t[i + 1].y - t[i].y) * u; }
        push(&flat, &flatN, &flatCap, t[0]);
    }
}

void setSpacing(double s) { spacing = s; }

void getPolyline(float *output)
{
    for (int i = 0; i < outN; i++) { output[2 * i] = (float)out[i].x; output[2 * i + 1] = (float)out[i].y; }
}

/* Transform: translate(x, y) rotate(angle degrees) scale(sx, sy), applied to the points before flattening. */
int makePolyline(const V2d *points, const unsigned *commands, int count, float x, float y, float angle, float sx, float sy)
{
    double a = angle * M_PI / 180, c = cos(a), s = sin(a);
    V2d *seg = malloc((count + 2) * sizeof(V2d));
    int n = 0;
    flatN = outN = 0;
    for (int i = 0; i < count; i++) {
        double px = points[i].x * sx, py = points[i].y * sy;
        V2d q = { px * c - py * s + x, px * s + py * c + y };
        seg[n++] = q;
        if (n == 1) { push(&flat, &flatN, &flatCap, q); continue; }
        if (commands[i] == CONTROL) continue;
        curve(seg, n);
        V2d last = seg[n - 2];
        int hadControl = n > 2;
        n = 0;
        seg[n++] = q;
        if (commands[i] == MIRROR && hadControl) seg[n++] = (V2d){ 2 * q.x - last.x, 2 * q.y - last.y };
    }
    if (n > 1 && commands[count - 1] == CONTROL) curve(seg, n);
    free(seg);
    if (spacing <= 0 || flatN < 2) {
        for (int i = 0; i < flatN; i++) push(&out, &outN, &outCap, flat[i]);
        return outN;
    }
    push(&out, &outN, &outCap, flat[0]);
    double left = spacing;
    for (int i = 1; i < flatN; i++) {
        V2d p = flat[i - 1], q = flat[i];
        double len = hypot(q.x - p.x, q.y - p.y), at = 0;
        while (len - at >= left) {
            at += left;
            left = spacing;
            push(&out, &outN, &outCap, (V2d){ p.x + (q.x - p.x) * at / len, p.y + (q.y - p.y) * at / len });
        }
        left -= len - at;
    }
    if (left < spacing - 1e-9) push(&out, &outN, &outCap, flat[flatN - 1]);
    return outN;
}
