/*
 * Stand-in for a serial device's modem lines (DTR, RTS, CTS...), loaded with LD_PRELOAD.
 * A pseudo-terminal has no modem lines and refuses their ioctls with ENOTTY, which makes Mono's
 * SerialPort.Open fail. This ioctl() answers TIOCMGET (no lines set), TIOCMSET, TIOCMBIS and
 * TIOCMBIC with success where the device refuses them, and passes every other call on unchanged.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list args;
    void *arg;
    int result;

    va_start(args, request);
    arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");

    result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY)
    {
        switch (request)
        {
            case TIOCMGET:
                *(int *)arg = 0;
                return 0;
            case TIOCMSET:
            case TIOCMBIS:
            case TIOCMBIC:
                return 0;
        }
    }
    return result;
}
