/* Stands in for the two Windows functions of the player's window that UIManager.OnMinimizeButtonClick
   calls in user32.dll: GetActiveWindow and ShowWindow. There is no window here; a minimise is said on
   standard output. Built by host/Host.csproj with gcc into libuser32.so, which Mono finds for "user32.dll". */
#include <stdio.h>

void *GetActiveWindow(void) { return (void *)1; }

int ShowWindow(void *hwnd, int cmd)
{
    if (cmd == 2) { printf("window minimised\n"); fflush(stdout); }
    return 1;
}
