/* The game's own native library: a wavefront cost field over a grid, filled in priority-queue order.
 *
 * Cells are stored row by row (index x + y * width), 4-connected. A goal cell gets its goal weight
 * plus its own cost; every other cell gets min(neighbour) + stepWeight + its own cost. On a grid of
 * zero costs a cell thus holds goalWeight + stepWeight * (Manhattan distance to the nearest goal):
 * the field of the managed PotentialFieldMarkingAlgorithm raised by goalWeight. Cells are settled
 * cheapest first (Dijkstra), so the field is exact whatever the order of equal values. Negative
 * costs count as 0. A cell that no goal reaches (no goal inside the grid) holds INT32_MAX. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define UNREACHED INT64_MAX

typedef struct
{
    uint32_t width;
    uint32_t height;
    uint32_t count;    /* cells in the heap */
    uint32_t *heap;    /* cell indices, a binary min-heap on value */
    int64_t *slot;     /* cell -> heap position, -1 outside the heap */
    int64_t *value;
    uint8_t *settled;
} WFPriorityQueue;

static void sift_up(WFPriorityQueue *q, uint32_t pos)
{
    uint32_t cell = q->heap[pos];
    while (pos > 0)
    {
        uint32_t parent = (pos - 1) / 2;
        if (q->value[q->heap[parent]] <= q->value[cell])
            break;
        q->heap[pos] = q->heap[parent];
        q->slot[q->heap[pos]] = pos;
        pos = parent;
    }
    q->heap[pos] = cell;
    q->slot[cell] = pos;
}

static void sift_down(WFPriorityQueue *q, uint32_t pos)
{
    uint32_t cell = q->heap[pos];
    for (;;)
    {
        uint32_t child = pos * 2 + 1;
        if (child >= q->count)
            break;
        if (child + 1 < q->count && q->value[q->heap[child + 1]] < q->value[q->heap[child]])
            child++;
        if (q->value[q->heap[child]] >= q->value[cell])
            break;
        q->heap[pos] = q->heap[child];
        q->slot[q->heap[pos]] = pos;
        pos = child;
    }
    q->heap[pos] = cell;
    q->slot[cell] = pos;
}

/* Lowers the value of a cell and puts it into the heap, or moves it up there. */
static void relax(WFPriorityQueue *q, uint32_t cell, int64_t value)
{
    if (q->settled[cell] || value >= q->value[cell])
        return;
    q->value[cell] = value;
    if (q->slot[cell] < 0)
    {
        q->heap[q->count] = cell;
        q->slot[cell] = q->count++;
    }
    sift_up(q, (uint32_t) q->slot[cell]);
}

static int64_t cost_at(const int32_t *costArr, uint32_t cell)
{
    return costArr[cell] > 0 ? costArr[cell] : 0;
}

WFPriorityQueue *WFPriorityQueue_init(uint32_t width, uint32_t height)
{
    size_t cells = (size_t) width * height + 1;
    WFPriorityQueue *q = calloc(1, sizeof(WFPriorityQueue));
    if (q == NULL)
        return NULL;
    q->width = width;
    q->height = height;
    q->heap = malloc(cells * sizeof(uint32_t));
    q->slot = malloc(cells * sizeof(int64_t));
    q->value = malloc(cells * sizeof(int64_t));
    q->settled = malloc(cells);
    if (q->heap == NULL || q->slot == NULL || q->value == NULL || q->settled == NULL)
    {
        free(q->heap); free(q->slot); free(q->value); free(q->settled); free(q);
        return NULL;
    }
    return q;
}

void WFPriorityQueue_clear(WFPriorityQueue *q)
{
    if (q == NULL)
        return;
    size_t cells = (size_t) q->width * q->height;
    q->count = 0;
    memset(q->slot, 0xff, cells * sizeof(int64_t));
    memset(q->settled, 0, cells);
    for (size_t i = 0; i < cells; i++)
        q->value[i] = UNREACHED;
}

/* Fills dataArray from every goal inside the grid; returns dataArray, or NULL when the sizes don't
 * match (nothing written) or no goal lies inside the grid (every cell INT32_MAX). */
int32_t *WFPriorityQueue_calculate_multi(WFPriorityQueue *q, const uint32_t *goalX, const uint32_t *goalY,
    const int32_t *goalWeight, uint32_t goalCount, int32_t stepWeight, const int32_t *costArr,
    int32_t *dataArray, uint32_t dataArrayLen)
{
    static const int dx[4] = { -1, 1, 0, 0 };
    static const int dy[4] = { 0, 0, -1, 1 };
    if (q == NULL || costArr == NULL || dataArray == NULL || dataArrayLen != (uint64_t) q->width * q->height)
        return NULL;
    WFPriorityQueue_clear(q);
    int reached = 0;
    for (uint32_t g = 0; g < goalCount; g++)
    {
        if (goalX[g] >= q->width || goalY[g] >= q->height)
            continue;
        uint32_t cell = goalX[g] + goalY[g] * q->width;
        relax(q, cell, (int64_t) goalWeight[g] + cost_at(costArr, cell));
        reached = 1;
    }
    while (q->count > 0)
    {
        uint32_t cell = q->heap[0];
        q->heap[0] = q->heap[--q->count];
        q->slot[cell] = -1;
        q->settled[cell] = 1;
        if (q->count > 0)
            sift_down(q, 0);
        uint32_t x = cell % q->width, y = cell / q->width;
        for (int i = 0; i < 4; i++)
        {
            int64_t nx = (int64_t) x + dx[i], ny = (int64_t) y + dy[i];
            if (nx < 0 || ny < 0 || nx >= q->width || ny >= q->height)
                continue;
            uint32_t next = (uint32_t) (nx + ny * q->width);
            relax(q, next, q->value[cell] + stepWeight + cost_at(costArr, next));
        }
    }
    for (uint32_t i = 0; i < dataArrayLen; i++)
        dataArray[i] = q->value[i] > INT32_MAX ? INT32_MAX : q->value[i] < INT32_MIN ? INT32_MIN : (int32_t) q->value[i];
    return reached ? dataArray : NULL;
}

int32_t *WFPriorityQueue_calculate(WFPriorityQueue *q, uint32_t goalX, uint32_t goalY, int32_t goalWeight,
    int32_t stepWeight, const int32_t *costArr, int32_t *dataArray, uint32_t dataArrayLen)
{
    return WFPriorityQueue_calculate_multi(q, &goalX, &goalY, &goalWeight, 1, stepWeight, costArr, dataArray,
        dataArrayLen);
}

void WFPriorityQueue_delete(WFPriorityQueue *q)
{
    if (q == NULL)
        return;
    free(q->heap);
    free(q->slot);
    free(q->value);
    free(q->settled);
    free(q);
}
