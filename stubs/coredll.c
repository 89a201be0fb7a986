/* Stand-in for the device: coredll.dll, Windows CE's core library, with only the calls FormRE
   makes to show, hide and place the soft input panel. Each call writes its name and numeric
   arguments to standard error, so a run shows what the device would have done. There are no
   windows here: FindWindow finds none (0). */
#include <stdio.h>

int SipShowIM(int dwFlag)
{
    fprintf(stderr, "SipShowIM(%d)\n", dwFlag);
    return 1;
}

void *FindWindow(const char *lpClassName, const char *lpWindowName)
{
    fprintf(stderr, "FindWindow()\n");
    return 0;
}

int MoveWindow(void *hwnd, int x, int y, int nWidth, int nHeight, int bRepaint)
{
    fprintf(stderr, "MoveWindow(%ld, %d, %d, %d, %d, %d)\n", (long)hwnd, x, y, nWidth, nHeight, bRepaint);
    return 1;
}
