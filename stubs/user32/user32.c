/* Stand-in for the user32 calls the membership program makes (MessageBeep, GetCursorPos, SetFocus),
   which don't exist off Windows; MemberShipServer.exe.config maps user32 to this library. The beep and
   the pointer position come from the X display (libX11, loaded when first needed). SetFocus only keeps
   the handle and hands back the one before: Mono's controls keep their own focus. */
#include <dlfcn.h>

typedef struct { int x, y; } POINT;

static void *x11, *display;

static void *X(const char *name)
{
	if (!x11 && (x11 = dlopen("libX11.so.6", RTLD_NOW)))
		display = ((void *(*)(const char *))dlsym(x11, "XOpenDisplay"))(0);
	return display ? dlsym(x11, name) : 0;
}

int MessageBeep(int type)
{
	if (!X("XBell")) return 0;
	((int (*)(void *, int))X("XBell"))(display, 0);
	((int (*)(void *))X("XFlush"))(display);
	return 1;
}

int GetCursorPos(POINT *p)
{
	unsigned long root, child;
	int x, y, wx, wy;
	unsigned int mask;
	if (!X("XQueryPointer")) return 0;
	root = ((unsigned long (*)(void *))X("XDefaultRootWindow"))(display);
	if (!((int (*)(void *, unsigned long, unsigned long *, unsigned long *, int *, int *, int *, int *, unsigned int *))
		X("XQueryPointer"))(display, root, &root, &child, &x, &y, &wx, &wy, &mask)) return 0;
	p->x = x;
	p->y = y;
	return 1;
}

static void *focus;

void *SetFocus(void *hwnd)
{
	void *before = focus;
	focus = hwnd;
	return before;
}
