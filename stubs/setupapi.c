/* Stand-in for Windows' setupapi.dll, built as libsetupapi.so: every device information set is
 * empty. Mono reads the last error of a SetLastError call from errno. */
#include <errno.h>

#define ERROR_NO_MORE_ITEMS 259
#define ERROR_INVALID_DATA 13

static int deviceSet;

void *SetupDiGetClassDevsW(const void *classGuid, const void *enumerator, void *parent, unsigned flags)
{
    return &deviceSet;
}

int SetupDiDestroyDeviceInfoList(void *set)
{
    return 1;
}

int SetupDiEnumDeviceInfo(void *set, int index, void *deviceInfoData)
{
    errno = ERROR_NO_MORE_ITEMS;
    return 0;
}

int SetupDiGetDeviceRegistryPropertyW(void *set, void *deviceInfoData, int property, int *regDataType, void *buffer, int bufferSize, int *requiredSize)
{
    errno = ERROR_INVALID_DATA;
    return 0;
}
