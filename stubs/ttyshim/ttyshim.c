/* Stand-in for the modem-control lines of a serial port, loaded with LD_PRELOAD (libttyshim.so, built from this file).
 * A pseudo-terminal, such as the socat pty linked as COM1 that stands in for a serial card reader, has no DTR or RTS
 * lines and refuses TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC, so Mono's SerialPort.Open fails on it ("Inappropriate ioctl
 * for device"). Where a terminal refuses them, this keeps the lines' state per file descriptor instead; every other
 * ioctl goes to the C library. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <termios.h>
#include <unistd.h>

static int lines[1024];

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real)(int, unsigned long, ...);
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real)
        real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int r = real(fd, request, arg);
    if (r == -1 && errno == ENOTTY && fd >= 0 && fd < 1024 && isatty(fd)) {
        int *v = arg;
        switch (request) {
        case TIOCMGET: *v = lines[fd]; return 0;
        case TIOCMSET: lines[fd] = *v; return 0;
        case TIOCMBIS: lines[fd] |= *v; return 0;
        case TIOCMBIC: lines[fd] &= ~*v; return 0;
        }
    }
    return r;
}
