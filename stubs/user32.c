/* Stand-in for Windows' user32.dll on Mono: its one called member, mouse_event, presses and
   releases mouse buttons at the pointer on the X display through XTest. */
#include <X11/Xlib.h>
#include <X11/extensions/XTest.h>

#define MOUSEEVENTF_LEFTDOWN 0x0002
#define MOUSEEVENTF_LEFTUP 0x0004
#define MOUSEEVENTF_RIGHTDOWN 0x0008
#define MOUSEEVENTF_RIGHTUP 0x0010

/* dx and dy are ignored: no move flag is ever passed, and Cursor.Position has already moved the
   pointer. */
void mouse_event(unsigned int dwFlags, unsigned int dx, unsigned int dy, unsigned int dwData, void *dwExtraInfo)
{
    Display *display = XOpenDisplay(NULL);

    if (dwFlags & MOUSEEVENTF_LEFTDOWN)
        XTestFakeButtonEvent(display, 1, True, CurrentTime);
    if (dwFlags & MOUSEEVENTF_LEFTUP)
        XTestFakeButtonEvent(display, 1, False, CurrentTime);
    if (dwFlags & MOUSEEVENTF_RIGHTDOWN)
        XTestFakeButtonEvent(display, 3, True, CurrentTime);
    if (dwFlags & MOUSEEVENTF_RIGHTUP)
        XTestFakeButtonEvent(display, 3, False, CurrentTime);

    XCloseDisplay(display);
}
