/*
 * Stand-in for a serial line's modem control lines on a pseudo-terminal, loaded with LD_PRELOAD.
 * A pseudo-terminal has no DTR/RTS lines, so TIOCMBIS/TIOCMBIC/TIOCMSET/TIOCMGET fail on it; this
 * library keeps the line state itself when the real call fails, so that opening a serial port with
 * DTR and RTS raised succeeds on the device stand-in.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

static int lines = TIOCM_DSR | TIOCM_CTS | TIOCM_CD;

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list args;
    void *argument;
    int result;

    va_start(args, request);
    argument = va_arg(args, void *);
    va_end(args);

    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

    result = real_ioctl(fd, request, argument);
    if (result == 0 || (errno != ENOTTY && errno != EINVAL))
        return result;

    switch (request) {
    case TIOCMBIS: lines |= *(int *)argument; return 0;
    case TIOCMBIC: lines &= ~*(int *)argument; return 0;
    case TIOCMSET: lines = *(int *)argument; return 0;
    case TIOCMGET: *(int *)argument = lines; return 0;
    default: return result;
    }
}
