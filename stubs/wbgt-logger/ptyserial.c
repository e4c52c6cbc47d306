/*
 * Part of the WBGT logger stand-in (stubs/wbgt-logger): preloaded into the program's process
 * (LD_PRELOAD), it lets Mono's SerialPort open the logger's pseudo-terminal. Mono sets the modem
 * lines (DTR, RTS) with ioctl calls that a pty refuses; those calls succeed here, with no modem
 * line set. Every other ioctl goes to libc unchanged.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <stddef.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
	static int (*real_ioctl)(int, unsigned long, ...) = NULL;
	va_list ap;
	void *arg;
	int ret;

	va_start(ap, request);
	arg = va_arg(ap, void *);
	va_end(ap);

	if (real_ioctl == NULL)
		real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
	ret = real_ioctl(fd, request, arg);
	if (ret < 0 && (errno == ENOTTY || errno == EINVAL)
	    && (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
		if (request == TIOCMGET && arg != NULL)
			*(int *)arg = 0;
		return 0;
	}
	return ret;
}
