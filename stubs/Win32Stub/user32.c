/* Native stand-in for the user32 functions the parts import (window lookup and messages between the program's
 * copies). On Linux there are no Win32 windows of other processes to find: FindWindow finds none, and a message
 * posted to no window fails with ERROR_INVALID_WINDOW_HANDLE, as on Windows. Handles arrive as int, the way the
 * callers declare them; strings (CharSet Ansi) as UTF-8. */
#include <errno.h>
#include <stdint.h>

#define ERROR_INVALID_WINDOW_HANDLE 1400

typedef struct {
	int32_t left, top, right, bottom;
} RECT;

static int no_window(void)
{
	errno = ERROR_INVALID_WINDOW_HANDLE;
	return 0;
}

/* No window of another process can be found: 0. */
int FindWindowA(const char *className, const char *windowName)
{
	return 0;
}

int FindWindowEx(int parent, int childAfter, const char *className, const char *windowName)
{
	return 0;
}

int FindWindowExA(int parent, int childAfter, const char *className, const char *windowName)
{
	return 0;
}

/* A window that was not found has no rectangle: the RECT stays as it is, 0 is failure. */
int GetWindowRect(int hwnd, RECT *rect)
{
	return no_window();
}

/* No window, no text: the length copied is 0. */
int GetWindowText(int hwnd, char *text, int maxCount)
{
	return no_window();
}

int GetWindowTextA(int hwnd, char *text, int maxCount)
{
	return no_window();
}

/* A message to a window that does not exist is not delivered: 0 is failure. */
int PostMessage(int hwnd, int msg, int wParam, int lParam)
{
	return no_window();
}

int PostMessageA(int hwnd, int msg, int wParam, int lParam)
{
	return no_window();
}

/* Registered window messages (e.g. "TaskbarCreated"): Windows gives each name one id in 0xC000-0xFFFF, the same
 * in every process of the session. Here the id is computed from the name (FNV-1a), so it is stable per name and
 * the same in every process. CharSet.Auto strings arrive as UTF-8. */
int RegisterWindowMessage(const char *name)
{
	uint32_t h = 2166136261u;
	if (!name) return 0;
	for (const unsigned char *c = (const unsigned char *)name; *c; c++)
		h = (h ^ *c) * 16777619u;
	return 0xC000 + (int)(h % 0x4000);
}
