/* Stand-in for CMGBase.dll, the chart engine's native geometry library, which can't be had.
 * It exports only the entry points that LorveDex.GeoTypes imports, working on the same memory
 * layouts the managed code walks (Pack 4, 64-bit pointers):
 *   GeoCover    - singly linked list of LGeoRect nodes; set algebra over them
 *   TGeoPolygon - doubly linked list of TLGeoPoint vertices; bounding rect, inner/border covers,
 *                 great-circle (orthodrome) points
 *   MapMetrics  - freeing the buffers of its data (malloc'ed, as Marshal.AllocHGlobal on Mono).
 * Coordinates are radians: La (longitude) in [-pi, pi], Fi (latitude) in [-pi/2, pi/2].
 * Built by LorveDex.GeoTypes/LorveDex.GeoTypes.csproj into libCMGBase.so. */
#include <stdlib.h>
#include <string.h>
#include <math.h>

#define EXPORT __attribute__((visibility("default")))

#pragma pack(push, 4)
typedef struct { double La, Fi; } GeoPoint;
typedef struct { GeoPoint SW, NE; } GeoRect;
typedef struct LGeoRect { struct LGeoRect *pNext; GeoRect GR; } LGeoRect;

typedef struct TLGeoPoint { struct TLGeoPoint *pNext, *pPrev; GeoPoint gpt; } TLGeoPoint;
typedef struct { TLGeoPoint *pFrst, *pLast; int cPoints; } TGeoPolygone;

typedef struct { int X, Y; } POINT;
typedef struct { POINT p1, p2; } RECT;
typedef struct { int nPoints; int dwFlags; RECT rcCover; unsigned char id[16]; unsigned long long abReserved; } MMChain;
typedef struct { int nChains; MMChain *aChains; RECT rcCover; } MMPolygon;
typedef struct { RECT rcCover; int nPolygons; int *anPolyPoints; MMPolygon *aPolygons; POINT *aPoints; } MMPolyPolygon;
typedef struct { POINT P; double Z; } MMPoint3D;
typedef struct { RECT rcCover; int nPoints; MMPoint3D *aPoints; unsigned long long abReserved; } MMPoints3D;
typedef struct
{
    int egt;
    int cRef;
    union { struct { POINT P; unsigned long long abReserved; } pnt; MMPolyPolygon ppc; MMPoints3D p3d; } u;
} MapMetricsData;
#pragma pack(pop)

enum { egtNotSpatial, egtPoint, egtLine, egtArea, egtLineSpline, egtAreaSpline, egt3DPoints };
enum { GCV_ERROR = 0, GCV_EMPTY = 1, GCV_SIMPLE = 2, GCV_COMPACT = 4, GCV_COMPLEX = 8, GCV_OVERLAP = 16 };
enum { OP_OR, OP_AND, OP_SUB, OP_XOR };

/* cells of a polygon cover per axis of its bounding rectangle */
#define POLY_GRID 16

static const GeoRect WORLD = { { -M_PI, -M_PI / 2 }, { M_PI, M_PI / 2 } };

/* ---------- rectangle lists ---------- */

typedef struct { GeoRect *a; int n; } RList;

static int rc_empty(const GeoRect *r)
{
    return !(r->SW.La < r->NE.La && r->SW.Fi < r->NE.Fi);
}

static void rl_push(RList *l, const GeoRect *r)
{
    if (rc_empty(r))
        return;
    l->a = realloc(l->a, (l->n + 1) * sizeof(GeoRect));
    l->a[l->n++] = *r;
}

static RList rl_of_list(const LGeoRect *p)
{
    RList l = { NULL, 0 };
    for (; p; p = p->pNext)
        rl_push(&l, &p->GR);
    return l;
}

static RList rl_of_rect(const GeoRect *r)
{
    RList l = { NULL, 0 };
    rl_push(&l, r);
    return l;
}

static void list_free(LGeoRect **pp)
{
    LGeoRect *p = *pp;
    while (p)
    {
        LGeoRect *n = p->pNext;
        free(p);
        p = n;
    }
    *pp = NULL;
}

static LGeoRect *list_of_rl(const RList *l)
{
    LGeoRect *pFrst = NULL, **pp = &pFrst;
    for (int i = 0; i < l->n; i++)
    {
        *pp = calloc(1, sizeof(LGeoRect));
        (*pp)->GR = l->a[i];
        pp = &(*pp)->pNext;
    }
    return pFrst;
}

static int cmp_double(const void *a, const void *b)
{
    double x = *(const double *)a, y = *(const double *)b;
    return x < y ? -1 : x > y;
}

/* sorted distinct values */
static int uniq(double *v, int n)
{
    qsort(v, n, sizeof(double), cmp_double);
    int m = 0;
    for (int i = 0; i < n; i++)
        if (m == 0 || v[m - 1] != v[i])
            v[m++] = v[i];
    return m;
}

/* Turns a mask of grid cells (row-major, ny rows of nx) into rectangles: runs along each row,
 * then runs with the same span in consecutive rows joined. */
static RList rl_of_grid(const double *xs, int nx, const double *ys, int ny, const char *mask)
{
    RList l = { NULL, 0 };
    int *open = calloc(nx + 1, sizeof(int)); /* index+1 of the rect ending at the row below, by start column */
    int *next = calloc(nx + 1, sizeof(int));
    for (int j = 0; j < ny; j++)
    {
        memset(next, 0, (nx + 1) * sizeof(int));
        for (int i = 0; i < nx;)
        {
            if (!mask[j * nx + i]) { i++; continue; }
            int i0 = i;
            while (i < nx && mask[j * nx + i]) i++;
            int k = open[i0] - 1;
            if (k >= 0 && l.a[k].NE.La == xs[i])
                l.a[k].NE.Fi = ys[j + 1];
            else
            {
                GeoRect r = { { xs[i0], ys[j] }, { xs[i], ys[j + 1] } };
                rl_push(&l, &r);
                k = l.n - 1;
            }
            next[i0] = k + 1;
        }
        int *t = open; open = next; next = t;
    }
    free(open);
    free(next);
    return l;
}

static int rl_covers(const RList *l, double x, double y)
{
    for (int i = 0; i < l->n; i++)
        if (l->a[i].SW.La <= x && x <= l->a[i].NE.La && l->a[i].SW.Fi <= y && y <= l->a[i].NE.Fi)
            return 1;
    return 0;
}

/* A op B as non-overlapping rectangles, on the grid of all their edges */
static RList rl_op(const RList *A, const RList *B, int op)
{
    int n = A->n + B->n;
    RList r = { NULL, 0 };
    if (n == 0)
        return r;
    double *xs = malloc(2 * n * sizeof(double)), *ys = malloc(2 * n * sizeof(double));
    int k = 0;
    for (int s = 0; s < 2; s++)
    {
        const RList *l = s ? B : A;
        for (int i = 0; i < l->n; i++, k += 2)
        {
            xs[k] = l->a[i].SW.La; xs[k + 1] = l->a[i].NE.La;
            ys[k] = l->a[i].SW.Fi; ys[k + 1] = l->a[i].NE.Fi;
        }
    }
    int nx = uniq(xs, 2 * n) - 1, ny = uniq(ys, 2 * n) - 1;
    char *mask = calloc((size_t)nx * ny + 1, 1);
    for (int j = 0; j < ny; j++)
        for (int i = 0; i < nx; i++)
        {
            double x = (xs[i] + xs[i + 1]) / 2, y = (ys[j] + ys[j + 1]) / 2;
            int a = rl_covers(A, x, y), b = rl_covers(B, x, y);
            mask[j * nx + i] = op == OP_OR ? (a || b) : op == OP_AND ? (a && b) : op == OP_SUB ? (a && !b) : (a != b);
        }
    r = rl_of_grid(xs, nx, ys, ny, mask);
    free(mask);
    free(xs);
    free(ys);
    return r;
}

/* *ppR = A op B; the operands are freed */
static int set_result(LGeoRect **ppR, RList A, RList B, int op)
{
    RList r = rl_op(&A, &B, op);
    list_free(ppR);
    *ppR = list_of_rl(&r);
    free(A.a);
    free(B.a);
    free(r.a);
    return 0;
}

/* 1 if A op B covers no area */
static int op_is_empty(RList A, RList B, int op)
{
    RList r = rl_op(&A, &B, op);
    int empty = r.n == 0;
    free(A.a);
    free(B.a);
    free(r.a);
    return empty;
}

/* ---------- GeoCover ---------- */

EXPORT void GeoCover__clear(LGeoRect **ppFrst)
{
    list_free(ppFrst);
}

EXPORT int GeoCover__asn_GeoRect(LGeoRect **ppFrst, const GeoRect *grc)
{
    RList l = rl_of_rect(grc);
    list_free(ppFrst);
    *ppFrst = list_of_rl(&l);
    free(l.a);
    return 0;
}

EXPORT int GeoCover__copy(LGeoRect **ppFrstD, LGeoRect *const *ppFrstS)
{
    RList l = rl_of_list(*ppFrstS);
    list_free(ppFrstD);
    *ppFrstD = list_of_rl(&l);
    free(l.a);
    return 0;
}

EXPORT int egu__GeoCover_GeoCover(LGeoRect *const *pp1, LGeoRect *const *pp2)
{
    return op_is_empty(rl_of_list(*pp1), rl_of_list(*pp2), OP_XOR);
}

EXPORT int include__GeoCover_GeoRect(LGeoRect *const *pp, const GeoRect *grc)
{
    return op_is_empty(rl_of_list(*pp), rl_of_rect(grc), OP_SUB);
}

EXPORT int include__GeoCover_GeoCover(LGeoRect *const *pp1, LGeoRect *const *pp2)
{
    return op_is_empty(rl_of_list(*pp1), rl_of_list(*pp2), OP_SUB);
}

EXPORT int cross__GeoCover_GeoCover(LGeoRect *const *pp1, LGeoRect *const *pp2)
{
    return !op_is_empty(rl_of_list(*pp1), rl_of_list(*pp2), OP_AND);
}

EXPORT int cross__GeoCover_GeoRect(LGeoRect *const *pp, const GeoRect *grc)
{
    return !op_is_empty(rl_of_list(*pp), rl_of_rect(grc), OP_AND);
}

/* in place with a rectangle, in place with a cover (KillSource frees the source),
 * rectangle with cover into a result, cover with cover into a result */
#define GEOCOVER_OP(name, OP)                                                                      \
    EXPORT int GeoCover__##name##_GeoRect(LGeoRect **pp, const GeoRect *grc)                         \
    {                                                                                              \
        return set_result(pp, rl_of_list(*pp), rl_of_rect(grc), OP);                              \
    }                                                                                              \
    EXPORT int GeoCover__##name##_GeoCover(LGeoRect **pp, LGeoRect **ppS, int KillSource)           \
    {                                                                                              \
        int rc = set_result(pp, rl_of_list(*pp), rl_of_list(*ppS), OP);                            \
        if (KillSource)                                                                            \
            list_free(ppS);                                                                        \
        return rc;                                                                                 \
    }                                                                                              \
    EXPORT int name##__GeoRect_GeoCover(const GeoRect *grc, LGeoRect *const *pp, LGeoRect **ppR)    \
    {                                                                                              \
        return set_result(ppR, rl_of_rect(grc), rl_of_list(*pp), OP);                              \
    }                                                                                              \
    EXPORT int name##__GeoCover_GeoCover(LGeoRect *const *pp1, LGeoRect *const *pp2, LGeoRect **ppR) \
    {                                                                                              \
        return set_result(ppR, rl_of_list(*pp1), rl_of_list(*pp2), OP);                            \
    }

GEOCOVER_OP(add, OP_OR)
GEOCOVER_OP(mul, OP_AND)
GEOCOVER_OP(sub, OP_SUB)
GEOCOVER_OP(xor, OP_XOR)

EXPORT int GeoCover__not(LGeoRect *const *pp, LGeoRect **ppR)
{
    return set_result(ppR, rl_of_rect(&WORLD), rl_of_list(*pp), OP_SUB);
}

EXPORT int GeoCover__AllTheWorld(LGeoRect **pp)
{
    return GeoCover__asn_GeoRect(pp, &WORLD);
}

/* bounding rectangle and the kind of content (GCV_*) */
EXPORT int GeoCover__calc_GeoRect(LGeoRect *const *pp, GeoRect *grc)
{
    RList l = rl_of_list(*pp);
    if (l.n == 0)
    {
        GeoRect inv = { { HUGE_VAL, HUGE_VAL }, { -HUGE_VAL, -HUGE_VAL } };
        *grc = inv;
        return GCV_EMPTY;
    }
    GeoRect b = l.a[0];
    int content = 0;
    for (int i = 0; i < l.n; i++)
    {
        b.SW.La = fmin(b.SW.La, l.a[i].SW.La); b.SW.Fi = fmin(b.SW.Fi, l.a[i].SW.Fi);
        b.NE.La = fmax(b.NE.La, l.a[i].NE.La); b.NE.Fi = fmax(b.NE.Fi, l.a[i].NE.Fi);
        for (int k = 0; k < i; k++)
            if (fmax(l.a[i].SW.La, l.a[k].SW.La) < fmin(l.a[i].NE.La, l.a[k].NE.La) &&
                fmax(l.a[i].SW.Fi, l.a[k].SW.Fi) < fmin(l.a[i].NE.Fi, l.a[k].NE.Fi))
                content |= GCV_OVERLAP;
    }
    *grc = b;
    if (l.n == 1)
        content |= GCV_SIMPLE;
    else
        content |= op_is_empty(rl_of_rect(&b), rl_of_list(*pp), OP_SUB) ? GCV_COMPACT : GCV_COMPLEX;
    free(l.a);
    return content;
}

/* ---------- TGeoPolygon ---------- */

EXPORT void TGeoPolygone__clear(TGeoPolygone *pThis)
{
    TLGeoPoint *p = pThis->pFrst;
    while (p)
    {
        TLGeoPoint *n = p->pNext;
        free(p);
        p = n;
    }
    memset(pThis, 0, sizeof(*pThis));
}

EXPORT int TGeoPolygone__add_GeoPoint(TGeoPolygone *pThis, const GeoPoint *pgpt)
{
    TLGeoPoint *p = calloc(1, sizeof(TLGeoPoint));
    if (!p)
        return 1;
    p->gpt = *pgpt;
    p->pPrev = pThis->pLast;
    if (pThis->pLast)
        pThis->pLast->pNext = p;
    else
        pThis->pFrst = p;
    pThis->pLast = p;
    pThis->cPoints++;
    return 0;
}

/* Fi, La in degrees unless inRad */
EXPORT int TGeoPolygone__add_Fi_La(TGeoPolygone *pThis, double Fi, double La, int inRad)
{
    GeoPoint gpt = { La, Fi };
    if (!inRad)
    {
        gpt.La *= M_PI / 180;
        gpt.Fi *= M_PI / 180;
    }
    return TGeoPolygone__add_GeoPoint(pThis, &gpt);
}

EXPORT int TGeoPolygone__calcCover_GeoRect(const TGeoPolygone *pThis, GeoRect *grc)
{
    if (pThis->cPoints == 0)
        return 1;
    GeoRect b = { pThis->pFrst->gpt, pThis->pFrst->gpt };
    for (const TLGeoPoint *p = pThis->pFrst; p; p = p->pNext)
    {
        b.SW.La = fmin(b.SW.La, p->gpt.La); b.SW.Fi = fmin(b.SW.Fi, p->gpt.Fi);
        b.NE.La = fmax(b.NE.La, p->gpt.La); b.NE.Fi = fmax(b.NE.Fi, p->gpt.Fi);
    }
    *grc = b;
    return 0;
}

/* 1 if the segment a-b passes through the inside of the cell (not only along its edge or corner) */
static int seg_crosses_cell(GeoPoint a, GeoPoint b, double x0, double y0, double x1, double y1)
{
    double t0 = 0, t1 = 1, dx = b.La - a.La, dy = b.Fi - a.Fi;
    double p[4] = { -dx, dx, -dy, dy }, q[4] = { a.La - x0, x1 - a.La, a.Fi - y0, y1 - a.Fi };
    for (int i = 0; i < 4; i++)
    {
        if (p[i] == 0)
        {
            if (q[i] < 0)
                return 0;
        }
        else
        {
            double t = q[i] / p[i];
            if (p[i] < 0) { if (t > t0) t0 = t; }
            else if (t < t1) t1 = t;
        }
    }
    if (t0 >= t1)
        return 0;
    double mx = a.La + dx * (t0 + t1) / 2, my = a.Fi + dy * (t0 + t1) / 2;
    return x0 < mx && mx < x1 && y0 < my && my < y1;
}

/* even-odd rule */
static int point_in_polygon(const TGeoPolygone *pg, double x, double y)
{
    int in = 0;
    for (const TLGeoPoint *p = pg->pFrst; p; p = p->pNext)
    {
        const GeoPoint *a = &p->gpt, *b = p->pNext ? &p->pNext->gpt : &pg->pFrst->gpt;
        if ((a->Fi > y) != (b->Fi > y) && x < a->La + (y - a->Fi) * (b->La - a->La) / (b->Fi - a->Fi))
            in = !in;
    }
    return in;
}

/* Covers the polygon with cells of a POLY_GRID x POLY_GRID grid over its bounding rectangle:
 * cells wholly inside make the inner cover, cells its edges cross make the border, both together
 * the outer cover. Returns the inner or outer one in *ppCover, the border in *ppBorder if given. */
EXPORT int TGeoPolygone__calcCover_GeoCover(const TGeoPolygone *pThis, LGeoRect **ppCover, int isInner, LGeoRect **ppBorder)
{
    GeoRect b;
    *ppCover = NULL;
    if (TGeoPolygone__calcCover_GeoRect(pThis, &b))
        return 1;
    double xs[POLY_GRID + 1], ys[POLY_GRID + 1];
    for (int i = 0; i <= POLY_GRID; i++)
    {
        xs[i] = b.SW.La + (b.NE.La - b.SW.La) * i / POLY_GRID;
        ys[i] = b.SW.Fi + (b.NE.Fi - b.SW.Fi) * i / POLY_GRID;
    }
    xs[POLY_GRID] = b.NE.La;
    ys[POLY_GRID] = b.NE.Fi;
    char inner[POLY_GRID * POLY_GRID], border[POLY_GRID * POLY_GRID], outer[POLY_GRID * POLY_GRID];
    for (int j = 0; j < POLY_GRID; j++)
        for (int i = 0; i < POLY_GRID; i++)
        {
            int k = j * POLY_GRID + i, crossed = 0;
            for (const TLGeoPoint *p = pThis->pFrst; p && !crossed; p = p->pNext)
                crossed = seg_crosses_cell(p->gpt, p->pNext ? p->pNext->gpt : pThis->pFrst->gpt, xs[i], ys[j], xs[i + 1], ys[j + 1]);
            border[k] = crossed;
            inner[k] = !crossed && point_in_polygon(pThis, (xs[i] + xs[i + 1]) / 2, (ys[j] + ys[j + 1]) / 2);
            outer[k] = inner[k] || border[k];
        }
    RList l = rl_of_grid(xs, POLY_GRID, ys, POLY_GRID, isInner ? inner : outer);
    *ppCover = list_of_rl(&l);
    free(l.a);
    if (ppBorder)
    {
        l = rl_of_grid(xs, POLY_GRID, ys, POLY_GRID, border);
        list_free(ppBorder);
        *ppBorder = list_of_rl(&l);
        free(l.a);
    }
    return 0;
}

/* Points along the great circle from gpt1 to gpt2, dblStep (radians of arc) apart at most,
 * both ends included, appended to gpgDest. Antipodal ends have no single great circle. */
EXPORT int getOrtodromia_GeoPoint_GeoPoint(const GeoPoint *gpt1, const GeoPoint *gpt2, double dblStep, TGeoPolygone *gpgDest)
{
    double a[3] = { cos(gpt1->Fi) * cos(gpt1->La), cos(gpt1->Fi) * sin(gpt1->La), sin(gpt1->Fi) };
    double b[3] = { cos(gpt2->Fi) * cos(gpt2->La), cos(gpt2->Fi) * sin(gpt2->La), sin(gpt2->Fi) };
    double c[3] = { a[1] * b[2] - a[2] * b[1], a[2] * b[0] - a[0] * b[2], a[0] * b[1] - a[1] * b[0] };
    double s = sqrt(c[0] * c[0] + c[1] * c[1] + c[2] * c[2]), d = atan2(s, a[0] * b[0] + a[1] * b[1] + a[2] * b[2]);
    if (dblStep <= 0 || (s < 1e-12 && d > 1))
        return 1;
    int n = (int)ceil(d / dblStep);
    if (n < 1)
        n = 1;
    TGeoPolygone__add_GeoPoint(gpgDest, gpt1);
    for (int i = 1; i < n; i++)
    {
        double t = (double)i / n, ka = sin((1 - t) * d) / s, kb = sin(t * d) / s;
        double x = ka * a[0] + kb * b[0], y = ka * a[1] + kb * b[1], z = ka * a[2] + kb * b[2];
        GeoPoint g = { atan2(y, x), atan2(z, sqrt(x * x + y * y)) };
        TGeoPolygone__add_GeoPoint(gpgDest, s < 1e-12 ? gpt1 : &g);
    }
    return TGeoPolygone__add_GeoPoint(gpgDest, gpt2);
}

/* ---------- MapMetrics ---------- */

/* frees the buffers of a line, area or 3D point set and empties its payload */
EXPORT int TMapMetrics__clear(MapMetricsData *data)
{
    switch (data->egt)
    {
    case egtLine:
    case egtArea:
        if (data->u.ppc.aPolygons)
            for (int i = 0; i < data->u.ppc.nPolygons; i++)
                free(data->u.ppc.aPolygons[i].aChains);
        free(data->u.ppc.aPolygons);
        free(data->u.ppc.anPolyPoints);
        free(data->u.ppc.aPoints);
        break;
    case egt3DPoints:
        free(data->u.p3d.aPoints);
        break;
    }
    memset(&data->u, 0, sizeof(data->u));
    return 0;
}
