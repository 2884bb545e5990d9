/*
 * Stand-in for Windows' user32.dll, built as libuser32.so. Mono loads it for the program's
 * DllImport("user32.dll"). Each export only forwards to the function that the managed stand-in
 * (stubs/Desktop/User32.cs) registers under the same name through RegisterUser32.
 */
#include <stdint.h>
#include <string.h>

typedef intptr_t H;

#define USER32(X) \
  X(int, GetWindowTextLength, (H w), (w)) \
  X(int, GetWindowText, (H w, char *text, int max), (w, text, max)) \
  X(int, EnumWindows, (void *proc, H param), (proc, param)) \
  X(int, EnumChildWindows, (H parent, void *proc, H param), (parent, proc, param)) \
  X(H, GetParent, (H w), (w)) \
  X(int, IsWindowVisible, (H w), (w)) \
  X(H, FindWindowEx, (H parent, H after, const char *cls, const char *title), (parent, after, cls, title)) \
  X(int, GetWindowLong, (H w, int index), (w, index)) \
  X(int, SetWindowLong, (H w, int index, int value), (w, index, value)) \
  X(int, SetWindowPos, (H w, H after, int x, int y, int cx, int cy, unsigned flags), (w, after, x, y, cx, cy, flags)) \
  X(int, GetWindowRect, (H w, int *rect), (w, rect)) \
  X(int, MapWindowPoints, (H from, H to, int *points, unsigned count), (from, to, points, count)) \
  X(unsigned, GetWindowThreadProcessId, (H w, unsigned *pid), (w, pid)) \
  X(H, SetWinEventHook, (unsigned min, unsigned max, H module, void *proc, unsigned pid, unsigned tid, unsigned flags), \
    (min, max, module, proc, pid, tid, flags)) \
  X(int, UnhookWinEvent, (H hook), (hook)) \
  X(int, PostMessage, (H w, unsigned msg, H wparam, H lparam), (w, msg, wparam, lparam)) \
  X(H, SetParent, (H w, H parent), (w, parent))

#define POINTER(type, name, params, args) static type (*p_##name) params;
USER32(POINTER)

#define FORWARD(type, name, params, args) type name params { return p_##name args; }
USER32(FORWARD)

void RegisterUser32(const char *export_name, void *function)
{
#define REGISTER(type, name, params, args) if (!strcmp(#name, export_name)) p_##name = (type (*) params)function;
  USER32(REGISTER)
}
