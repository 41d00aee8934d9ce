/* Stand-in for Windows' user32.dll on Mono: its one called member, mouse_event, presses and
   releases mouse buttons at the pointer on the X display through XTest. */
#include <unistd.h>
#include <X11/Xlib.h>
#include <X11/extensions/XTest.h>

#define MOUSEEVENTF_LEFTDOWN 0x0002
#define MOUSEEVENTF_LEFTUP 0x0004
#define MOUSEEVENTF_RIGHTDOWN 0x0008
#define MOUSEEVENTF_RIGHTUP 0x0010

/* The window manager may hold the pointer while it handles a press, and the server then queues
   the fake event; this waits, for a second at most, until the server shows the button's new state,
   so that a later pointer move is not undone by the queued event. */
static void fake_button(Display *display, unsigned int button, unsigned int mask, Bool press)
{
    Window root, child;
    int root_x, root_y, x, y, tries;
    unsigned int state;

    XTestFakeButtonEvent(display, button, press, CurrentTime);
    for (tries = 0; tries < 1000; tries++)
    {
        XQueryPointer(display, DefaultRootWindow(display), &root, &child, &root_x, &root_y, &x, &y, &state);
        if (((state & mask) != 0) == press)
            break;
        usleep(1000);
    }
}

/* dx and dy are ignored: no move flag is ever passed, and Cursor.Position has already moved the
   pointer. */
void mouse_event(unsigned int dwFlags, unsigned int dx, unsigned int dy, unsigned int dwData, void *dwExtraInfo)
{
    Display *display = XOpenDisplay(NULL);

    if (dwFlags & MOUSEEVENTF_LEFTDOWN)
        fake_button(display, Button1, Button1Mask, True);
    if (dwFlags & MOUSEEVENTF_LEFTUP)
        fake_button(display, Button1, Button1Mask, False);
    if (dwFlags & MOUSEEVENTF_RIGHTDOWN)
        fake_button(display, Button3, Button3Mask, True);
    if (dwFlags & MOUSEEVENTF_RIGHTUP)
        fake_button(display, Button3, Button3Mask, False);

    XCloseDisplay(display);
}
