/* Stand-in for the board's mxpciereset.dll (PCIe slot reset driver), for machines without the board.
   A board of 4 slots (0-3) whose reset state lives in memory. */
#include <stdint.h>
#include <unistd.h>

static int32_t reset[4];

int32_t SetRESETSlotStatus(int32_t port, int32_t time)
{
    if (port < 0 || port > 3 || time < 0)
        return -1;
    usleep((useconds_t)time * 1000);
    reset[port] = 1;
    return 0;
}

int32_t GetRESETSlotStatus(int32_t port)
{
    if (port < 0 || port > 3)
        return -1;
    return reset[port];
}
