"""Stands in for the drive's boot loaders, for end-to-end runs of the program's flash jobs
(DorbeVex TexasDSP and copFlash). drive.py hands the line over to a BootLoader when the drive
starts in its boot loader (DRIVE_BOOT=1, the boot jumper) or when the program requests a firmware
update through the Reset register; the first byte picks the processor (any other byte starts the
application again, which answers it, unless the boot jumper is set):
  - 0x0D: the DSP's serial boot loader (TexasDSP.cs): every byte is echoed, blocks
    `dest(2) size-1(2) words(2*size)` end with 0xEE, answered 0x00; four programs (kernel, clear,
    erase, prog) come first, the erase program clears the flash, then come the flash blocks, each
    followed by 0x0D 0x0D (more) or 0x00 0x00 (last).
  - 'U': the coprocessor's boot loader: ASCII records `:LLAAAATT data CC` answered `.` CR LF
    (AT89C51RE2 / SiLogC8051F581, DRIVE_COP=at89, the default) or echoed and then answered
    (P89C669, DRIVE_COP=p89); a bad checksum is answered `X`.
With DRIVE_G3=5100 the drive is a G3 drive (FW Cop 51.00) that takes firmware images over its
registers (OptimalG3FlashWizard): Reset 0x2B8 (requests are the bits written as 0: 0x1000 erase,
0x2000/0x4000/0x8000 receive a GUI/DSP/COP image, 0x0200/0x0400/0x0800 install it), status 0x65C
and data 0x660 (32 bits: the length in bytes, the bytes as little-endian words, the CRC-32); an
installed image is written to <port>-g3-gui.bin / -dsp.bin / -cop.bin. With DRIVE_G3=5000
(OptimalFlashWizard) the requests 0x0020/0x0040 update the GUI/DSP from the drive's SD card
(<port>-sd/gui.bin, dsp.bin), reported in EINFO (percent) / EERRO frames, and 0x0080 starts the
coprocessor's USB DFU boot loader (stubs/dfu: makes $DFU_STUB/present).
What the flash holds is kept while the drive runs and written to <port>-dsp.txt (word address =
value, hex) and <port>-cop.bin (the coprocessor's flash, 128 KiB), so a run can be checked.
Python 3 standard library only.
"""
import os
import time
import zlib

COP_SIZE = 0x20000


class BootLoader:
    def __init__(self, port, stay=False):
        self.port, self.stay, self.active = port, stay, True
        self.kind = None                          # None until the first sync byte, 'dsp' or 'cop'
        self.dsp = {}                             # DSP flash: word address -> value
        self.cop = bytearray(b'\xff' * COP_SIZE)  # coprocessor flash
        self.cop_type = os.environ.get('DRIVE_COP', 'at89')
        if os.path.exists(port + '-cop.bin'):
            with open(port + '-cop.bin', 'rb') as f:
                self.cop[:] = f.read()[:COP_SIZE].ljust(COP_SIZE, b'\xff')
        self.restart()

    def restart(self):
        """Back to waiting for a sync byte."""
        self.kind, self.line, self.pending = None, b'', None
        self.stage, self.head, self.words, self.need, self.sep = 0, b'', b'', None, 0
        self.base, self.space, self.fcb = 0, 0, 0xFF

    def leave(self):
        """The application starts again (unless the boot jumper keeps the drive here)."""
        self.restart()
        self.active = self.stay

    def take(self, data):
        """Reply bytes for what the program sent; None when it starts with no sync byte while the
        boot loader waits for one (no boot jumper): the application starts and answers it."""
        if self.kind is None and data[0] not in b'\rU' and not self.stay:
            self.active = False
            return None
        out = b''
        for x in data:
            if self.kind is None:
                if x == 0x0D:
                    self.kind, out = 'dsp', out + b'\xaa'
                elif x == ord('U'):
                    self.kind, out = 'cop', out + b'U'
            elif self.kind == 'dsp':
                out += self.dsp_byte(x)
            else:
                out += self.cop_byte(x)
        return out

    # --- DSP ------------------------------------------------------------------------------
    def dsp_byte(self, x):
        if self.sep:                              # 0x0D 0x0D: another block; 0x00 0x00: done
            self.sep -= 1
            if self.sep == 0 and x == 0:
                self.save_dsp()
                self.leave()
            return bytes([x])
        if len(self.head) < 4:
            self.head += bytes([x])
            if len(self.head) == 4:
                self.need = 2 * ((self.head[2] | self.head[3] << 8) + 1)
            return bytes([x])
        if len(self.words) < self.need:
            self.words += bytes([x])
            return bytes([x])
        if x != 0xEE:                             # a block ends with 0xEE
            return b'\xff'
        if self.stage < 4:                        # kernel, clear, erase, prog run in RAM
            if self.stage == 2:
                self.dsp.clear()
            self.stage += 1
        else:
            dest = self.head[0] | self.head[1] << 8
            for i in range(0, len(self.words), 2):
                self.dsp[dest + i // 2] = self.words[i] | self.words[i + 1] << 8
            self.sep = 2
        self.head, self.words = b'', b''
        return b'\x00'

    def save_dsp(self):
        with open(self.port + '-dsp.txt', 'w') as f:
            for a in sorted(self.dsp):
                f.write('%04X=%04X\n' % (a, self.dsp[a]))

    # --- coprocessor ----------------------------------------------------------------------
    def cop_byte(self, x):
        p89 = self.cop_type == 'p89'
        echo = bytes([x]) if p89 else b''
        if self.pending is not None:              # P89C669 display: after the command's CR
            if x in (0x0D, 0x0A):
                out, self.pending = echo + b'\n' + self.pending, None
                return out
            self.pending = None
        if x == ord(':'):
            self.line = b':'
            return echo
        if not self.line:
            return b'U' if x == ord('U') else echo
        self.line += bytes([x])
        if len(self.line) < 3 or len(self.line) < 11 + 2 * int(self.line[1:3], 16):
            return echo
        rec, self.line = self.line, b''
        return echo + self.cop_record(rec, p89)

    def cop_record(self, rec, p89):
        ok = b'.\r\n'
        try:
            b = bytes.fromhex(rec[1:].decode('ascii'))
        except ValueError:
            return b'X\r\n'
        if sum(b) & 0xFF:
            return b'X\r\n'
        n, off, typ, d = b[0], b[1] << 8 | b[2], b[3], b[4:-1]
        if typ == 0:                              # program data
            if self.space == 8:
                self.fcb = d[0]
            else:
                a = self.base + off
                self.cop[a:a + n] = d
                self.save_cop()
            return ok
        if typ == 1:                              # end of file / start the application
            if p89:
                return ok
            self.leave()
            return b''
        if typ == 2:                              # page (segment) address
            self.base = (d[0] << 8 | d[1]) << 4
            return ok
        if typ == 4 and p89:                      # high address
            self.base = (d[0] << 8 | d[1]) << 16
            return ok
        if typ == 4 and n == 2:                   # select a space: 0 flash, 3 boot ids, 6 signature, 7 HSB, 8 FCB
            self.space = d[0]
            return ok
        if typ == 4 and n == 5:                   # start, end, mode: 0 display, 1 blank check, 2 erase
            s, e, mode = d[0] << 8 | d[1], d[2] << 8 | d[3], d[4]
            if mode == 2:
                self.cop[:] = b'\xff' * COP_SIZE
                self.save_cop()
                return ok
            if mode == 1:
                blank = all(v == 0xFF for v in self.cop[self.base + s:self.base + e + 1])
                return ok if blank else b'%04X\r\n' % s
            return self.display(s, e, 128, lambda a: b'\r\n%04X=' % (a & 0xFFFF), b'\r\n')
        if typ == 5:                              # P89C669 read ids / security
            return b'%02X' % {0: 0x15, 1: 0xC2, 2: 0xE3}.get(d[1] if d[0] == 0 else 0, 0) + ok
        if typ == 3:                              # P89C669 misc write; 07 erases the chip
            if d[0] == 7:
                self.cop[:] = b'\xff' * COP_SIZE
                self.save_cop()
            return ok
        if typ == 7:                              # P89C669 display, answered after the CR
            s, e = int.from_bytes(d[0:3], 'big'), int.from_bytes(d[3:6], 'big')
            self.pending = self.display(s, e, 16, lambda a: b'8%05X=' % a, b'')
            return b''
        return b'X\r\n'

    def display(self, s, e, line, head, tail):
        """The bytes s..e of the selected space, a header before every line."""
        out = b''
        for a in range(s, e + 1):
            if a == s or a % line == 0:
                out += head(a)
            out += b'%02X' % self.read(a)
            if line == 16 and a % 16 == 15:
                out += b'\r\n'
        return out + tail

    def read(self, a):
        if self.cop_type == 'p89' or self.space == 0:
            return self.cop[(a if self.cop_type == 'p89' else self.base + a) % COP_SIZE]
        if self.space == 8:
            return self.fcb
        return {(6, 0x30): 0x58, (6, 0x31): 0xD7, (6, 0x60): 0xF7, (6, 0x61): 0xFF,
                (3, 0): 0x01, (3, 1): 0xDA, (3, 2): 0x23}.get((self.space, a), 0xFF)

    def save_cop(self):
        with open(self.port + '-cop.bin', 'wb') as f:
            f.write(self.cop)


class G3:
    ERASED = 0x0003
    BITS = {'gui': (0x2000, 0x0200, 0x0020, 0x0200), 'dsp': (0x4000, 0x0400, 0x0040, 0x0400),
            'cop': (0x8000, 0x0800, 0x0080, 0x0800)}   # receive, install, received OK, error

    def __init__(self, drive, fw):
        param = type(drive.params[drive.func['Reset']])
        drive.add(param('E0122', 'FwUpdStatus', 'FwUpdStatus', ro=True), 0x65C, 1, '')
        drive.add(param('E012A', 'FwUpdData', 'FwUpdData'), 0x660, 2, '')
        drive.params[drive.func['Reset']].default = 0xFFFF
        drive.params[drive.func['FW Cop']].default = fw
        drive.reset()
        self.port, self.target, self.length, self.data = drive.port, None, None, b''
        self.adr, self.frames, self.due = 0x20 + drive.id, [], 0

    def tick(self):
        """The next EINFO / EERRO frame of a running GUI or DSP update, when it is due."""
        if not self.frames or time.monotonic() < self.due:
            return b''
        self.due = time.monotonic() + 0.3
        ident, value = self.frames.pop(0)
        body = ident.encode() + b'=%04X' % value + b'\x03'
        bcc = 0
        for x in body:
            bcc ^= x
        return bytes([self.adr, 2]) + body + bytes([bcc])

    def update(self, name, error):
        """GUI or DSP update from the drive's SD card (<port>-sd/<name>.bin): progress frames,
        the image is installed as <port>-<name>.bin; an EERRO frame when the file is missing."""
        try:
            with open(self.port + '-sd/%s.bin' % name, 'rb') as f:
                image = f.read()
        except OSError:
            image = None
        self.due = time.monotonic() + 0.5         # the program listens after its request
        if image is None:
            self.frames = [('EERRO', error << 8)]
            return
        with open(self.port + '-%s.bin' % name, 'wb') as f:
            f.write(image)
        self.frames = [('EINFO', v) for v in range(0, 101, 10)]

    def write(self, drive, p, w):
        v = drive.val[p.key]
        if p.func == 'Reset':
            drive.val[p.key] = 0xFFFF
            st, req = drive.val['E0122'], ~v & 0xFFFF
            if req & 0x0080:                      # the coprocessor's DFU boot loader
                d = os.environ.get('DFU_STUB', '/tmp/dfu-stub')
                os.makedirs(d, exist_ok=True)
                open(os.path.join(d, 'present'), 'w').close()
            if req & 0x0040:
                self.update('dsp', 0x04)          # FirmwareError.DspFile
            if req & 0x0020:
                self.update('gui', 0x06)          # FirmwareError.CopGuiFile
            if req & 0x1000:                      # erase the image store
                st = st & 0x000F | self.ERASED
            for name, (rcv, run, ok, err) in self.BITS.items():
                if req & rcv:
                    st = (st | rcv) & ~(ok | err | self.ERASED)
                    self.target, self.length, self.data = name, None, b''
                if req & run and st & ok:         # install the received image
                    st &= ~ok
                    with open(self.port + '-g3-%s.bin' % name, 'wb') as f:
                        f.write(self.image[name])
            drive.val['E0122'] = st
            return True
        if p.key != 'E012A' or w != 1 or not self.target:
            return p.key == 'E012A'
        rcv, run, ok, err = self.BITS[self.target]
        if self.length is None:
            self.length = v
        elif len(self.data) < self.length:
            self.data += v.to_bytes(4, 'little')
        else:                                     # the CRC-32 of the image
            good = zlib.crc32(self.data[:self.length]) == v
            drive.val['E0122'] = drive.val['E0122'] & ~rcv | (ok if good else err)
            self.image = getattr(self, 'image', {})
            self.image[self.target] = self.data[:self.length]
            self.target = None
        return True


def written(drive, p, w, value):
    """True when a register write belongs to a firmware update (drive.py's hook)."""
    if drive.g3:
        return drive.g3.write(drive, p, w)
    if p.func == 'Reset' and requested(value):
        drive.boot = BootLoader(drive.port)
        return True
    return False


def requested(value):
    """A Reset register write that asks for a firmware update: the bits are active low, bit 0
    restarts, bit 8 (DSP) or bit 9 (coprocessor) asks for the boot loader."""
    return not value & 0x0001 and value & 0x0300 != 0x0300
