/* Stand-in for the Windows window manager (user32.dll), built to libuser32.so so that Mono finds
 * it for "user32.dll". There are no windows here: FindWindow finds none, SendMessage reaches
 * nothing. RegisterWindowMessage gives one id (0xC000-0xFFFF) per distinct name, as Windows does. */
#include <stdlib.h>
#include <string.h>

#define FIRST_MESSAGE 0xC000
#define LAST_MESSAGE 0xFFFF

static char *names[LAST_MESSAGE - FIRST_MESSAGE + 1];
static int count;

void *FindWindow(const char *className, const char *windowName)
{
    (void)className;
    (void)windowName;
    return 0;
}

int RegisterWindowMessage(const char *name)
{
    int i;
    if (name == 0 || *name == 0)
        return 0;
    for (i = 0; i < count; i++)
        if (strcmp(names[i], name) == 0)
            return FIRST_MESSAGE + i;
    if (count > LAST_MESSAGE - FIRST_MESSAGE)
        return 0;
    names[count] = strdup(name);
    return FIRST_MESSAGE + count++;
}

int SendMessage(int hWnd, int msg, int wParam, int lParam)
{
    (void)hWnd;
    (void)msg;
    (void)wParam;
    (void)lParam;
    return 0;
}
