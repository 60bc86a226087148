/*
 * Stand-in helper for a drive's serial line: an LD_PRELOAD library that lets
 * Mono's System.IO.Ports.SerialPort open a pseudo-terminal (the program's end
 * of the socat pair made by drive.sh) as if it were a real serial port.
 *
 * - The modem-line ioctls (TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC) fail on a pty
 *   with ENOTTY; here they succeed on a fake per-fd line state
 *   (CTS, DSR and CD always on).
 *   When the directory /tmp/drive-stub/lines exists, each change of RTS/DTR
 *   is written to the file named by the pty's number there, so the drive
 *   stand-in sees the program's hardware reset.
 * - A pty refuses 7-bit/parity settings, so tcsetattr asks it for 8N1
 *   (CS8, no PARENB); the bytes pass unchanged.
 * Any other fd or request goes to the real function.
 *
 * Build: gcc -shared -fPIC -O2 -o ptyfix.so ptyfix.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <stddef.h>
#include <stdio.h>
#include <sys/ioctl.h>
#include <sys/stat.h>
#include <sys/sysmacros.h>
#include <termios.h>

#define MAXFD 4096

static int lines[MAXFD];      /* fake modem-line state per fd */
static char known[MAXFD];     /* lines[fd] valid? */

static int is_pty(int fd)
{
    struct stat st;
    if (fd < 0 || fstat(fd, &st) != 0 || !S_ISCHR(st.st_mode))
        return 0;
    /* Unix98 pty slaves: majors 136..143; /dev/ptmx master: 5,2 */
    unsigned ma = major(st.st_rdev);
    return (ma >= 136 && ma <= 143) || (ma == 5 && minor(st.st_rdev) == 2);
}

static void publish(int fd)
{
    struct stat st;
    char path[64];
    FILE *f;

    if (fstat(fd, &st) != 0)
        return;
    snprintf(path, sizeof path, "/tmp/drive-stub/lines/%u", minor(st.st_rdev));
    f = fopen(path, "w");
    if (f) {
        fprintf(f, "%d\n", lines[fd]);
        fclose(f);
    }
}

static int fake_modem(int fd, unsigned long req, int *arg)
{
    if (fd >= MAXFD || arg == NULL) {
        errno = EINVAL;
        return -1;
    }
    if (!known[fd]) {
        lines[fd] = 0;
        known[fd] = 1;
    }
    switch (req) {
    case TIOCMGET: *arg = lines[fd] | TIOCM_CTS | TIOCM_DSR | TIOCM_CD; break;
    case TIOCMSET: lines[fd] = *arg & (TIOCM_DTR | TIOCM_RTS); break;
    case TIOCMBIS: lines[fd] |= *arg & (TIOCM_DTR | TIOCM_RTS); break;
    case TIOCMBIC: lines[fd] &= ~*arg; break;
    }
    if (req != TIOCMGET)
        publish(fd);
    return 0;
}

int ioctl(int fd, unsigned long req, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    void *arg;

    va_start(ap, req);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

    if ((req == TIOCMGET || req == TIOCMSET || req == TIOCMBIS || req == TIOCMBIC) && is_pty(fd))
        return fake_modem(fd, req, (int *)arg);
    return real_ioctl(fd, req, arg);
}

int tcsetattr(int fd, int act, const struct termios *t)
{
    static int (*real_tcsetattr)(int, int, const struct termios *);
    struct termios c;

    if (!real_tcsetattr)
        real_tcsetattr = (int (*)(int, int, const struct termios *))dlsym(RTLD_NEXT, "tcsetattr");
    if (t == NULL || !is_pty(fd))
        return real_tcsetattr(fd, act, t);
    c = *t;
    c.c_cflag = (c.c_cflag & ~(CSIZE | PARENB | PARODD | CMSPAR)) | CS8;
    c.c_iflag &= ~(INPCK | ISTRIP | PARMRK);
    return real_tcsetattr(fd, act, &c);
}
