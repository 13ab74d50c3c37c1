/* Stand-in for the Windows shell's notification area (the tray) behind shell32's Shell_NotifyIcon: Linux has no
 * such area. On the first add it opens its own X connection and shows a small window at the bottom right of the
 * screen with the icon (its pixels, read from the GDI+ bitmap Mono gives as its handle) and its tip; a balloon shows
 * its title and text above it until its timeout (10 to 30 s, as on Windows) or a click. A click over the icon is
 * posted to the window named in NOTIFYICONDATA as its callback message with the mouse code in lParam (button down,
 * up, double click; balloon shown, timed out, clicked), as the X ClientMessage that Mono's X11 layer reads as a
 * posted window message (_SWF_PostMessageAtom). One icon per process; without a display nothing shows. */
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <X11/Xatom.h>
#include <dlfcn.h>
#include <fcntl.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <sys/select.h>
#include <sys/time.h>
#include <unistd.h>

typedef struct { /* NOTIFYICONDATA as NotifyIcon.cs declares it (CharSet.Auto: UTF-8 under Mono) */
	int32_t cbSize;
	unsigned long hWnd;
	uint32_t uID, uFlags, uCallbackMessage;
	void *hIcon;
	char szTip[128];
	int32_t dwState, dwStateMask;
	char szInfo[256];
	uint32_t uTimeout;
	char szInfoTitle[64];
	int32_t dwInfoFlags;
} NOTIFYICONDATA;

enum { NIM_ADD, NIM_MODIFY, NIM_DELETE };
enum { NIF_TIP = 4, NIF_INFO = 16 };
enum { NIN_BALLOONSHOW = 1026, NIN_BALLOONTIMEOUT = 1028, NIN_BALLOONUSERCLICK = 1029 };
#define ICON 16
#define BALLOON_W 360

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static NOTIFYICONDATA data;
static uint32_t pixels[ICON * ICON];             /* the icon as ARGB */
static int visible, changed, balloon_new, started, wake[2];

/* The icon's pixels from its libgdiplus bitmap, scaled to 16x16. */
static void read_icon(void *bitmap)
{
	void *gdi = dlopen("libgdiplus.so.0", RTLD_LAZY | RTLD_NOLOAD);
	if (!gdi) gdi = dlopen("libgdiplus.so", RTLD_LAZY | RTLD_NOLOAD);
	int (*width)(void *, unsigned *) = gdi ? dlsym(gdi, "GdipGetImageWidth") : NULL;
	int (*height)(void *, unsigned *) = gdi ? dlsym(gdi, "GdipGetImageHeight") : NULL;
	int (*pixel)(void *, int, int, uint32_t *) = gdi ? dlsym(gdi, "GdipBitmapGetPixel") : NULL;
	unsigned w = 0, h = 0;
	if (!bitmap || !width || !height || !pixel || width(bitmap, &w) || height(bitmap, &h) || !w || !h) return;
	for (int y = 0; y < ICON; y++)
		for (int x = 0; x < ICON; x++)
			pixel(bitmap, x * w / ICON, y * h / ICON, &pixels[y * ICON + x]);
}

/* The callback message to the program's window, as Mono reads a posted message. */
static void post(Display *dpy, unsigned long code)
{
	XEvent ev = { 0 };
	ev.xclient.type = ClientMessage;
	ev.xclient.window = data.hWnd;
	ev.xclient.message_type = XInternAtom(dpy, "_SWF_PostMessageAtom", False);
	ev.xclient.format = 32;
	ev.xclient.data.l[0] = data.hWnd;
	ev.xclient.data.l[1] = data.uCallbackMessage;
	ev.xclient.data.l[2] = data.uID;
	ev.xclient.data.l[3] = code;
	XSendEvent(dpy, data.hWnd, False, NoEventMask, &ev);
	XFlush(dpy);
}

static void draw_icon(Display *dpy, Window win, GC gc)
{
	unsigned long bg = 0xE0E0E0;
	XSetForeground(dpy, gc, bg);
	XFillRectangle(dpy, win, gc, 0, 0, 1000, 100);
	for (int i = 0; i < ICON * ICON; i++) {
		uint32_t p = pixels[i], a = p >> 24, c = 0;
		for (int s = 0; s < 24; s += 8)
			c |= ((((p >> s) & 255) * a + ((bg >> s) & 255) * (255 - a)) / 255) << s;
		XSetForeground(dpy, gc, c);
		XDrawPoint(dpy, win, gc, 4 + i % ICON, 4 + i / ICON);
	}
	XSetForeground(dpy, gc, 0);
	XDrawString(dpy, win, gc, ICON + 10, 17, data.szTip, strcspn(data.szTip, "\n")); /* its first line */
}

/* Title, then the text's lines, broken at spaces to fit the balloon; gives the height used. */
static int draw_balloon(Display *dpy, Window win, GC gc, XFontStruct *font)
{
	int y = 16, max = BALLOON_W - 16;
	XSetForeground(dpy, gc, 0xFFFFE1);
	XFillRectangle(dpy, win, gc, 0, 0, BALLOON_W, 400);
	XSetForeground(dpy, gc, 0);
	XDrawString(dpy, win, gc, 8, y, data.szInfoTitle, strlen(data.szInfoTitle));
	y += 8;
	for (const char *p = data.szInfo; *p; ) {
		int n = strcspn(p, "\n"), fit = n;
		while (fit > 0 && XTextWidth(font, p, fit) > max) {
			int sp = fit - 1;
			while (sp > 0 && p[sp] != ' ') sp--;
			fit = sp > 0 ? sp : fit - 1;
		}
		y += 15;
		XDrawString(dpy, win, gc, 8, y, p, fit);
		p += fit;
		if (*p == '\n' || *p == ' ') p++;
	}
	return y + 8;
}

static long now_ms(void)
{
	struct timeval tv;
	gettimeofday(&tv, NULL);
	return tv.tv_sec * 1000L + tv.tv_usec / 1000;
}

static void *area(void *unused)
{
	Display *dpy = XOpenDisplay(NULL);
	if (!dpy) return NULL;
	int scr = DefaultScreen(dpy), sw = DisplayWidth(dpy, scr), sh = DisplayHeight(dpy, scr);
	XSetWindowAttributes at = { .override_redirect = True, .background_pixel = 0xE0E0E0,
		.event_mask = ExposureMask | ButtonPressMask | ButtonReleaseMask };
	unsigned long mask = CWOverrideRedirect | CWBackPixel | CWEventMask;
	Window icon = XCreateWindow(dpy, RootWindow(dpy, scr), 0, 0, 1, 1, 0, CopyFromParent, InputOutput, CopyFromParent, mask, &at);
	Window balloon = XCreateWindow(dpy, RootWindow(dpy, scr), 0, 0, 1, 1, 1, CopyFromParent, InputOutput, CopyFromParent, mask, &at);
	long pid = getpid(); /* _NET_WM_PID: the program the area belongs to */
	XStoreName(dpy, icon, "notification area");
	XStoreName(dpy, balloon, "notification balloon");
	for (Window *w = (Window[]){ icon, balloon, 0 }; *w; w++)
		XChangeProperty(dpy, *w, XInternAtom(dpy, "_NET_WM_PID", False), XA_CARDINAL, 32, PropModeReplace, (unsigned char *)&pid, 1);
	GC gc = XCreateGC(dpy, icon, 0, NULL);
	XFontStruct *font = XQueryFont(dpy, XGContextFromGC(gc));
	int bshown = 0, iw;
	long deadline = 0, last_up = 0;
	unsigned last_button = 0;
	for (;;) {
		pthread_mutex_lock(&lock);
		if (changed && !visible) XUnmapWindow(dpy, icon), XUnmapWindow(dpy, balloon), bshown = 0;
		if (changed && visible) {
			iw = ICON + 16 + XTextWidth(font, data.szTip, strcspn(data.szTip, "\n"));
			XMoveResizeWindow(dpy, icon, sw - iw - 4, sh - ICON - 12, iw, ICON + 8);
			XMapWindow(dpy, icon);
			draw_icon(dpy, icon, gc);
		}
		if (changed && visible && balloon_new) {
			int h = draw_balloon(dpy, balloon, gc, font); /* measured; drawn on its Expose */
			XMoveResizeWindow(dpy, balloon, sw - BALLOON_W - 6, sh - ICON - 20 - h, BALLOON_W, h);
			XMapRaised(dpy, balloon);
			uint32_t t = data.uTimeout < 10000 ? 10000 : data.uTimeout > 30000 ? 30000 : data.uTimeout;
			deadline = now_ms() + t;
			bshown = 1;
			post(dpy, NIN_BALLOONSHOW);
		}
		changed = balloon_new = 0;
		if (bshown && now_ms() >= deadline) {
			XUnmapWindow(dpy, balloon);
			bshown = 0;
			post(dpy, NIN_BALLOONTIMEOUT);
		}
		while (XPending(dpy)) {
			XEvent ev;
			XNextEvent(dpy, &ev);
			unsigned b = ev.xbutton.button - 1; /* left, middle, right */
			if (ev.type == Expose && ev.xexpose.window == icon) draw_icon(dpy, icon, gc);
			else if (ev.type == Expose && bshown) draw_balloon(dpy, balloon, gc, font);
			else if (ev.type == ButtonPress && ev.xbutton.window == balloon) {
				XUnmapWindow(dpy, balloon);
				bshown = 0;
				post(dpy, NIN_BALLOONUSERCLICK);
			} else if (ev.xbutton.window == icon && b < 3 && ev.type == ButtonPress) {
				/* WM_LBUTTONDOWN 0x201, WM_RBUTTONDOWN 0x204, WM_MBUTTONDOWN 0x207; a second press soon after
				 * is the double click (0x203, 0x206, 0x209) */
				unsigned base = 0x201 + (b == 2 ? 3 : b == 1 ? 6 : 0);
				int dbl = b == last_button && now_ms() - last_up < 500;
				post(dpy, base + (dbl ? 2 : 0));
			} else if (ev.xbutton.window == icon && b < 3 && ev.type == ButtonRelease) {
				post(dpy, 0x202 + (b == 2 ? 3 : b == 1 ? 6 : 0));
				last_button = b;
				last_up = now_ms();
			}
		}
		pthread_mutex_unlock(&lock);
		XFlush(dpy);
		fd_set fds;
		FD_ZERO(&fds);
		FD_SET(ConnectionNumber(dpy), &fds);
		FD_SET(wake[0], &fds);
		struct timeval tv = { 0, 200000 };
		select((wake[0] > ConnectionNumber(dpy) ? wake[0] : ConnectionNumber(dpy)) + 1, &fds, NULL, NULL, bshown ? &tv : NULL);
		if (FD_ISSET(wake[0], &fds)) {
			char c[64];
			while (read(wake[0], c, sizeof c) > 0) ;
		}
	}
	return NULL;
}

/* Add, modify or delete the icon; NIF_INFO shows a balloon. The window is drawn by the area's own thread. */
int Shell_NotifyIcon(int message, NOTIFYICONDATA *nid)
{
	if (!nid || message < NIM_ADD || message > NIM_DELETE) return 0;
	pthread_mutex_lock(&lock);
	if (message != NIM_DELETE) {
		data = *nid;
		read_icon(nid->hIcon);
		balloon_new |= (nid->uFlags & NIF_INFO) && nid->szInfo[0];
	}
	visible = message != NIM_DELETE;
	changed = 1;
	if (!started) {
		started = 1;
		pthread_t t;
		if (pipe(wake) == 0 && fcntl(wake[0], F_SETFL, O_NONBLOCK) == 0 && fcntl(wake[1], F_SETFL, O_NONBLOCK) == 0)
			pthread_create(&t, NULL, area, NULL);
	}
	pthread_mutex_unlock(&lock);
	if (write(wake[1], "", 1) < 0) ; /* a full pipe: the area is woken already (or has no display) */
	return 1;
}
