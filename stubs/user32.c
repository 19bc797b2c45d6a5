/* Stand-in for Windows' user32.dll, built as libuser32.so. There are no Windows windows here:
 * FindWindow finds none, ShowWindow has nothing to show and keybd_event has no keyboard to drive. */
void *FindWindow(const char *className, const char *windowName)
{
    return 0;
}

int ShowWindow(void *window, int command)
{
    return 0;
}

void keybd_event(unsigned char virtualKey, unsigned char scanCode, int flags, int extraInfo)
{
}
