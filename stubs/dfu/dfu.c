/*
 * Stands in for the Windows entry points that DorbeVex/src/TORLERIODfuse calls to flash a
 * coprocessor over USB DFU: SetupAPI's device enumeration (setupapi.dll) and STDFU's open,
 * descriptors, status, download and close (STDFU.dll). Mono maps both names to this library
 * (DorbeVex.dll.config beside the program). It presents one DFU device, VID 0x0483 PID 0xDF11,
 * while the file $DFU_STUB/present exists (DFU_STUB defaults to /tmp/dfu-stub; the drive
 * stand-in makes the file when the program asks the coprocessor for its boot loader). Its flash
 * is 64 sectors of 2 KiB at 0x08000000, kept in $DFU_STUB/flash.bin: DfuSe commands 0x21 (set
 * address) and 0x41 (erase a sector or, with no address, everything) in block 0, data in blocks
 * 2.. at address + (block - 2) * 2048; a download of length 0 leaves DFU mode.
 */
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define OK 0x12340000u
#define BASE 0x08000000u
#define SECTOR 2048u
#define SIZE (64u * SECTOR)
#define BLOCK 2048u
#define PATH "\\\\?\\usb#vid_0483&pid_df11#stand-in#{3fe809ab-fb91-4cb5-a643-69670d52366e}"

static uint8_t flash[SIZE];
static uint32_t pointer = BASE;
static uint8_t state = 2, status = 0;      /* dfuIDLE */

static const char *dir(void)
{
    const char *d = getenv("DFU_STUB");
    return d && *d ? d : "/tmp/dfu-stub";
}

static int present(void)
{
    char p[512];
    snprintf(p, sizeof p, "%s/present", dir());
    return access(p, F_OK) == 0;
}

static void load(void)
{
    char p[512];
    FILE *f;
    memset(flash, 0xFF, SIZE);
    snprintf(p, sizeof p, "%s/flash.bin", dir());
    if ((f = fopen(p, "rb"))) {
        if (fread(flash, 1, SIZE, f) == 0) memset(flash, 0xFF, SIZE);
        fclose(f);
    }
}

static void save(void)
{
    char p[512];
    FILE *f;
    snprintf(p, sizeof p, "%s/flash.bin", dir());
    if ((f = fopen(p, "wb"))) {
        fwrite(flash, 1, SIZE, f);
        fclose(f);
    }
}

/* --- setupapi.dll ------------------------------------------------------------------------- */
void *SetupDiGetClassDevs(void *guid, const char *enumerator, void *parent, uint32_t flags)
{
    return (void *)1;
}

int SetupDiEnumDeviceInterfaces(void *set, uint32_t info, void *guid, uint32_t index, uint8_t *data)
{
    if (index > 0 || !present()) {
        errno = 259;                                    /* ERROR_NO_MORE_ITEMS */
        return 0;
    }
    memcpy(data + 4, guid, 16);
    memset(data + 20, 0, 4);
    errno = 0;
    return 1;
}

int SetupDiGetDeviceInterfaceDetail(void *set, void *data, uint8_t *detail, uint32_t size, uint32_t *required, void *info)
{
    uint32_t need = 4 + sizeof PATH;
    if (required) *required = need;
    if (!detail || size < need) {
        errno = 122;                                    /* ERROR_INSUFFICIENT_BUFFER */
        return 0;
    }
    if (*(uint32_t *)detail != sizeof(void *)) {
        errno = 1784;                                   /* ERROR_INVALID_USER_BUFFER */
        return 0;
    }
    memcpy(detail + 4, PATH, sizeof PATH);
    errno = 0;
    return 1;
}

int SetupDiDestroyDeviceInfoList(void *set)
{
    return 1;
}

/* --- STDFU.dll ---------------------------------------------------------------------------- */
uint32_t STDFU_Open(const char *path, void **device)
{
    if (!present() || !strstr(path, "VID_0483&PID_DF11")) {
        errno = 2;
        return 0x12340005u;
    }
    load();
    state = 2;
    status = 0;
    *device = (void *)flash;
    return OK;
}

uint32_t STDFU_Close(void **device)
{
    *device = NULL;
    return OK;
}

uint32_t STDFU_GetDeviceDescriptor(void **device, uint8_t *d)
{
    static const uint8_t desc[18] = {18, 1, 0x00, 0x02, 0, 0, 0, 64, 0x83, 0x04, 0x11, 0xDF,
                                     0x00, 0x22, 1, 2, 3, 1};   /* bcdDevice 0x2200: 2 KiB blocks */
    memcpy(d, desc, sizeof desc);
    return OK;
}

uint32_t STDFU_GetDFUDescriptor(void **device, uint32_t *interface, uint32_t *alternates, uint8_t *d)
{
    static const uint8_t desc[9] = {9, 0x21, 0x0B, 0xFF, 0x00, BLOCK & 0xFF, BLOCK >> 8, 0x1A, 0x01};
    *interface = 0;
    *alternates = 2;
    memcpy(d, desc, sizeof desc);
    return OK;
}

uint32_t STDFU_GetInterfaceDescriptor(void **device, uint32_t config, uint32_t interface, uint32_t alternate, uint8_t *d)
{
    uint8_t desc[9] = {9, 4, (uint8_t)interface, (uint8_t)alternate, 0, 0xFE, 1, 2, (uint8_t)(4 + alternate)};
    if (alternate > 1) return 0x12340006u;
    memcpy(d, desc, sizeof desc);
    return OK;
}

uint32_t STDFU_GetStringDescriptor(void **device, uint32_t index, char *s, uint32_t length)
{
    const char *text = index == 4 ? "@Internal Flash  /0x08000000/064*0002Kg"
                     : index == 5 ? "@Option Bytes  /0x1FFFF800/01*016 e" : NULL;
    if (!text || length <= strlen(text)) return 0x12340006u;
    strcpy(s, text);
    return OK;
}

uint32_t STDFU_SelectCurrentConfiguration(void **device, uint32_t config, uint32_t interface, uint32_t alternate)
{
    (void)alternate;
    return OK;
}

uint32_t STDFU_GetStatus(void **device, uint8_t *s)
{
    s[0] = status;
    s[1] = s[2] = s[3] = 0;
    s[4] = state;
    s[5] = 0;
    return OK;
}

uint32_t STDFU_ClrStatus(void **device)
{
    status = 0;
    state = 2;                                          /* dfuIDLE */
    return OK;
}

uint32_t STDFU_Dnload(void **device, const uint8_t *buffer, uint32_t n, uint16_t block)
{
    char p[512];
    if (n == 0) {                                       /* leave DFU: the application starts */
        save();
        snprintf(p, sizeof p, "%s/present", dir());
        unlink(p);
        state = 8;                                      /* dfuMANIFEST_WAIT_RESET */
        return OK;
    }
    state = 5;                                          /* dfuDNLOAD_IDLE */
    if (block == 0) {
        uint32_t a = n >= 5 ? buffer[1] | buffer[2] << 8 | buffer[3] << 16 | (uint32_t)buffer[4] << 24 : 0;
        if (buffer[0] == 0x21 && n == 5) {
            pointer = a;
        } else if (buffer[0] == 0x41 && n == 1) {
            memset(flash, 0xFF, SIZE);
        } else if (buffer[0] == 0x41 && n == 5 && a >= BASE && a < BASE + SIZE) {
            memset(flash + (a - BASE) / SECTOR * SECTOR, 0xFF, SECTOR);
        } else {
            status = 0x0F;                              /* errSTALLEDPKT */
            state = 10;
        }
    } else if (block >= 2) {
        uint32_t a = pointer + (block - 2u) * BLOCK;
        if (a < BASE || a + n > BASE + SIZE) {
            status = 0x08;                              /* errADDRESS */
            state = 10;
        } else {
            memcpy(flash + (a - BASE), buffer, n);
        }
    }
    save();
    return OK;
}
