/*
 * Stand-in for Windows' user32.dll: the two functions PlayerApp imports (SetWindowPos,
 * SetForegroundWindow), doing the same on X11. hwnd is the X window id of a Mono WinForms
 * form (Form.Handle under Mono's X11 backend), which is the form's client window inside its
 * top-level window; the calls act on that top-level window.
 */
#include <X11/Xlib.h>

#define SWP_SHOWWINDOW 0x0040

static Display *display;

/* Opens the display once; NULL when there is none. */
static Display *get_display(void)
{
    if (display == NULL)
        display = XOpenDisplay(NULL);
    return display;
}

/*
 * Climbs from the given window to its top-level window: the one a window manager marks with
 * WM_STATE, or else the one just below the root.
 */
static Window top_level(Display *d, Window w)
{
    Atom wm_state = XInternAtom(d, "WM_STATE", False);
    for (;;) {
        Window root, parent, *children;
        unsigned int count;
        Atom type = None;
        int format;
        unsigned long items, after;
        unsigned char *data = NULL;

        if (XGetWindowProperty(d, w, wm_state, 0, 0, False, AnyPropertyType, &type, &format,
                               &items, &after, &data) == Success && data != NULL)
            XFree(data);
        if (type != None)
            return w;
        if (!XQueryTree(d, w, &root, &parent, &children, &count))
            return w;
        if (children != NULL)
            XFree(children);
        if (parent == root || parent == None)
            return w;
        w = parent;
    }
}

/* Moves and resizes the window, raises it, and maps it when flags hold SWP_SHOWWINDOW. */
void SetWindowPos(void *hwnd, void *hwndInsertAfter, int x, int y, int width, int height, unsigned int flags)
{
    Display *d = get_display();
    Window w;

    (void)hwndInsertAfter;
    if (d == NULL || hwnd == NULL)
        return;
    w = top_level(d, (Window)hwnd);
    if (flags & SWP_SHOWWINDOW)
        XMapWindow(d, w);
    XMoveResizeWindow(d, w, x, y, (unsigned int)width, (unsigned int)height);
    XRaiseWindow(d, w);
    XSync(d, False);
}

/* Raises the window and gives it the input focus; nonzero on success. */
int SetForegroundWindow(int hWnd)
{
    Display *d = get_display();
    XWindowAttributes attributes;
    Window w;

    if (d == NULL || hWnd == 0)
        return 0;
    w = top_level(d, (Window)(unsigned int)hWnd);
    XRaiseWindow(d, w);
    /* Focusing a window that is not yet shown is an X error, so that case only raises. */
    if (!XGetWindowAttributes(d, w, &attributes) || attributes.map_state != IsViewable) {
        XSync(d, False);
        return 0;
    }
    XSetInputFocus(d, w, RevertToParent, CurrentTime);
    XSync(d, False);
    return 1;
}
