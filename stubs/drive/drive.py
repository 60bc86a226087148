#!/usr/bin/env python3
"""Stands in for a drive (inverter) on a serial line, for end-to-end runs of the program's
serial code. It opens the drive side of the pty pair made by drive.sh and answers
  - the serial SI protocol (frames start with EOT 0x04),
  - Modbus ASCII (':' ... LRC CR LF) and
  - Modbus RTU (anything else, CRC-16 0xA001),
whichever framing arrives (the program keeps the protocol choice on its own side and writes
nothing to the drive to switch it); --proto restricts the drive to one of them.
The parameter table and default values come from a TORLERIOSinus template XML.
Python 3 standard library only.
"""
import argparse, math, os, select, sys, time, tty
import xml.etree.ElementTree as ET
import bootloader

MODE, SMODE, ACTUAL, COMMAND = 'E0029', 'E00AE', 'E00AC', 'E00AD'
SIO, PROG, CTRL = 3, 1, 2                 # E0029 = SIO; E00AE = PROG / CTRL
TWO_WORDS = ('UINT24', 'UINT32', 'SINT32', 'SINT32times2')
XSI_TYPE = '{http://www.w3.org/2001/XMLSchema-instance}type'
EOT, ENQ, STX, ETX, ACK, NAK = 4, 5, 2, 3, 6, 0x15


class Param:
    def __init__(self, key, name='', func='', ro=False, ctrl=False, fmt='DECIMAL', default=0,
                 options=None):
        self.key, self.name, self.func, self.ro, self.ctrl, self.fmt = key, name, func, ro, ctrl, fmt
        self.default, self.options = default & 0xFFFFFFFF, options or {}


class ModbusError(Exception):
    pass


class Drive:
    def __init__(self, template, drive_id):
        self.id = drive_id
        self.params, self.si, self.reg = {}, {}, {}   # key -> Param; SI id / register -> (key, word)
        # Mode, actual and command registers the program builds itself (TORLERIOComPort).
        for key, reg in ((MODE, 660), (SMODE, None), (ACTUAL, 676), (COMMAND, 664)):
            self.add(Param(key, key, ctrl=(key == COMMAND), default=1 if key == MODE else 0), reg, 1, '')
        root = ET.parse(template).getroot()
        for el in root.iter('Parameter'):
            pid = el.get('ID', '')
            if not pid or el.get(XSI_TYPE) == 'ParameterRef':
                continue                          # a reference shares its source's value
            text = lambda tag, d='': (el.findtext(tag) or d).strip()
            digits = int(text('Digits', '0'))
            raw = int(text('Value')) if text('Value') else round(float(text('DefaultValue', '0')) * 10 ** digits)
            opts = {o.get('Info'): int(o.get('Value', '0')) for o in el.iter('Option')}
            p = Param(pid, text('Name'), text('Function'), el.get('ReadOnly') == 'true',
                      el.get('CTRL') == 'true', el.get('Format', 'DECIMAL'), raw, opts)
            words = 2 if text('ModbusType', 'UINT16') in TWO_WORDS else 1
            self.add(p, int(el.get('ModbusID', '0'), 16) or None, words, el.get('nextID', ''))
        self.func = {p.func: p.key for p in self.params.values() if p.func}
        self.elog = [k for k in self.params if k.startswith('E02')]
        self.coils = [False] * 256
        self.reset()
        fw = self.params.get(self.func.get('FW Cop', 'E0075'))
        self.fw = fw.default if fw else int(root.get('Fw', '0'))
        self.t0 = self.last = time.monotonic()
        self.frq, self.running = 0.0, False
        self.tune = {int(c.get('value', '0')) for t in root.iter('TuneCommands') for c in t.iter('Command')}
        self.tuned = 0.0                          # tuning runs until this time
        self.calibrating = False                  # voltage calibration runs until a command ends it

    def add(self, p, reg, words, next_id):
        self.params[p.key] = p
        self.si[p.key] = (p.key, 0)
        if next_id:
            self.si[next_id] = (p.key, 1)
        for w in range(words if reg else 0):
            self.reg[reg + w] = (p.key, w)

    def reset(self):
        """Template defaults for every parameter (the modes stay as they are)."""
        keep = {k: self.val[k] for k in (MODE, SMODE, ACTUAL, COMMAND)} if hasattr(self, 'val') else {}
        self.val = {k: p.default for k, p in self.params.items()}
        self.val.update(keep)
        if 'Adress' in self.func:
            self.val[self.func['Adress']] = self.id

    # --- values -------------------------------------------------------------------------
    def get(self, func, dflt=0):
        k = self.func.get(func)
        return self.val[k] if k else dflt

    def put(self, func, v):
        if func in self.func:
            self.val[self.func[func]] = int(round(v)) & 0xFFFFFFFF

    def update(self):
        """Actual values: FrqAct ramps to the digital setpoint (or 0) at the AccTime rate, SpdAct
        follows it, TrqAct and Udc follow slow sines; Status (and StatusNoAck) shows the state
        (Tuning for a while after a tune command, Calibrating during a voltage calibration, whose
        measured V/W offsets and gains follow the Offset and Gain set)."""
        now = time.monotonic()
        dt, t, self.last = now - self.last, now - self.t0, now
        sp = self.get('Digital Setpoint')
        target = (sp - 0x10000 if sp & 0x8000 else sp) if self.running else 0
        rate = 500.0 / max(self.get('AccTime', 50) / 10.0, 0.1)   # raw 0.1 Hz per second
        step = rate * dt
        self.frq = target if abs(target - self.frq) <= step else self.frq + math.copysign(step, target - self.frq)
        self.put('FrqAct', self.frq)
        self.put('SpdAct', self.frq * 3)                            # 0.1 Hz -> rpm, 4 poles
        self.put('TrqAct', abs(self.frq) / 10 + 50 * math.sin(t / 5))
        self.put('Udc', 5400 + 50 * math.sin(t / 20))
        if self.calibrating:                                        # measured V/W offsets and gains
            off, gain = self.get('Offset'), self.get('Gain')        # follow the Offset and Gain set
            self.put('Voff', off + 5 + 5 * math.sin(t)); self.put('Woff', off + 5 + 5 * math.cos(t))
            self.put('Vgain', gain + 3 * math.sin(t / 2)); self.put('Wgain', gain - 3 * math.sin(t / 2))
        for st in (self.params.get(self.func.get(f, '')) for f in ('Status', 'StatusNoAck')):
            if st:
                name = ('Calibrating' if self.calibrating else 'Tuning' if now < self.tuned else
                        'Run' if abs(target - self.frq) < 1 and self.running else
                        'Acc' if abs(target) > abs(self.frq) else 'Ret' if self.frq else
                        'Ext Stby' if self.val[MODE] == SIO else 'Stop')
                self.val[st.key] = st.options.get(name, 0)

    def word(self, key, w):
        return (self.val[key] >> (16 * w)) & 0xFFFF

    def write(self, key, w, value, si=False):
        """Writes one 16-bit word; False if the drive refuses it."""
        p = self.params[key]
        if p.ro and p.fmt != 'TIME':              # TIME values may be set (set-date-time button)
            return False
        if si and key not in (MODE, SMODE) and not (self.val[MODE] == SIO and (
                self.val[SMODE] == PROG or self.val[SMODE] == CTRL and p.ctrl)):
            return False
        shift = 16 * w
        self.val[key] = (self.val[key] & ~(0xFFFF << shift) | value << shift) & 0xFFFFFFFF
        if key == COMMAND:
            self.command(value)
        elif p.func == 'Adress' and 0 < value < 248:
            self.id = value
        elif bootloader.written(self, p, w, value):   # firmware updates (bootloader.py)
            pass
        elif p.func == 'Reset' and not value & 2:   # request bits are cleared: FactoryResetReq 0x0002
            self.reset()
        return True

    def command(self, c):
        log('command %d' % c)
        self.tuned = 0.0                          # any other command ends a tuning
        self.calibrating = c == 1537              # start calibration; any other command ends it
        if c == 257:                              # run at the digital setpoint
            self.running = True
        elif c == 2048:                           # erase the error log
            for k in self.elog:
                self.val[k] = 0
        elif c == 0:
            self.running = False
        elif c in self.tune:                      # a tune command of the template: 3 s of tuning
            self.tuned = time.monotonic() + 3

    # --- SI protocol --------------------------------------------------------------------
    def si_frame(self, b):
        """(bytes used, reply) for a frame at the start of b, or None while incomplete."""
        if len(b) < 3:
            return None
        adr, mine = b[1], b[1] in (0x20 + self.id, 0x20, 0x7F)
        if b[2] == STX:                           # write: 04 ADR 02 ID(5) = HHHH 03 BCC
            if len(b) < 15:
                return None
            f, ok = b[:15], False
            if not mine:
                return 15, b''
            ident = f[3:8].decode('latin-1')
            try:
                value = int(f[9:13].decode('latin-1'), 16)
                ok = (f[8] == ord('=') and f[13] == ETX and xor(f[3:14]) == f[14] and ident in self.si
                      and self.write(*self.si[ident], value, si=True))
            except ValueError:
                pass
            log('SI write %s=%s -> %s' % (ident, f[9:13].decode('latin-1'), 'ACK' if ok else 'NAK'))
            return 15, b'' if adr == 0x7F else bytes([adr, ACK if ok else NAK])
        if len(b) < 8:                            # read: 04 ADR ID(5) 05
            return None
        if b[7] != ENQ:
            return 1, b''
        if not mine or adr == 0x7F:
            return 8, b''
        ident = b[2:7].decode('latin-1')
        if ident not in self.si:
            log('SI read %s -> NAK' % ident)
            return 8, bytes([adr, NAK])
        body = b[2:7] + b'=' + b'%04X' % self.word(*self.si[ident]) + bytes([ETX])
        log('SI read %s -> %s' % (ident, body[6:10].decode()))
        return 8, bytes([adr, STX]) + body + bytes([xor(body)])

    # --- Modbus ------------------------------------------------------------------------
    def modbus(self, slave, pdu):
        """Reply PDU for a request PDU, or None (not for this drive, or a broadcast)."""
        if slave not in (0, self.id) or not pdu:
            return None
        fc, d = pdu[0], pdu[1:]
        try:
            rep = bytes([fc]) + self.function(fc, d)
        except ModbusError as e:
            rep = bytes([fc | 0x80, e.args[0]])
        except IndexError:
            rep = bytes([fc | 0x80, 3])
        log('Modbus slave %d fc %d %s -> %s' % (slave, fc, d.hex(), rep.hex()))
        return rep if slave or getattr(self, 'g3', None) else None   # a G3 drive also answers address 0

    def regs(self, start, n):
        if not all(a in self.reg for a in range(start, start + n)):
            raise ModbusError(2)
        return [self.reg[a] for a in range(start, start + n)]

    def write_regs(self, start, words):
        for (key, w), v in zip(self.regs(start, len(words)), words):
            if not self.write(key, w, v):
                raise ModbusError(2)

    def function(self, fc, d):
        u16 = lambda i: d[i] << 8 | d[i + 1]
        if fc in (1, 2):                          # read coils / discrete inputs (one bit space)
            a, n = u16(0), u16(2)
            if a + n > len(self.coils) or n == 0:
                raise ModbusError(2)
            bits = bytearray((n + 7) // 8)
            for i in range(n):
                bits[i // 8] |= self.coils[a + i] << (i % 8)
            return bytes([len(bits)]) + bits
        if fc in (3, 4):                          # read holding / input registers
            words = [self.word(*r) for r in self.regs(u16(0), u16(2))]
            return bytes([2 * len(words)]) + b''.join(w.to_bytes(2, 'big') for w in words)
        if fc == 5:
            if u16(0) >= len(self.coils):
                raise ModbusError(2)
            self.coils[u16(0)] = u16(2) == 0xFF00
            return d[:4]
        if fc == 6:
            self.write_regs(u16(0), [u16(2)])
            return d[:4]
        if fc == 15:
            a, n = u16(0), u16(2)
            if a + n > len(self.coils):
                raise ModbusError(2)
            for i in range(n):
                self.coils[a + i] = bool(d[5 + i // 8] >> (i % 8) & 1)
            return d[:4]
        if fc == 16:
            self.write_regs(u16(0), [u16(5 + 2 * i) for i in range(u16(2))])
            return d[:4]
        if fc == 23:                              # write first, then read
            self.write_regs(u16(4), [u16(9 + 2 * i) for i in range(u16(6))])
            return self.function(3, d[:4])
        if fc == 17:                              # report slave id
            text = b'Drive stand-in FW %d' % self.fw
            return bytes([len(text) + 2, self.id, 0xFF if self.running else 0]) + text
        if fc == 43 and d and d[0] == 14:         # read device identification
            hw = self.params.get(self.func.get('HW Config', ''))
            name = next((k for k, v in hw.options.items() if v == self.val[hw.key]), '') if hw else ''
            objs = {0: b'Drive stand-in', 1: name.encode('latin-1'), 2: b'%d.%02d' % divmod(self.fw, 100)}
            code, oid = d[1], d[2]
            if oid not in objs and code == 4 or code not in (1, 2, 3, 4):
                raise ModbusError(2 if code == 4 else 3)
            ids = [oid] if code == 4 else [i for i in objs if i >= oid] or list(objs)
            return bytes([14, code, 0x81, 0, 0, len(ids)]) + b''.join(
                bytes([i, len(objs[i])]) + objs[i] for i in ids)
        raise ModbusError(1)


# --- framing ---------------------------------------------------------------------------
def xor(b):
    r = 0
    for x in b:
        r ^= x
    return r


def crc16(b):
    crc = 0xFFFF
    for x in b:
        crc ^= x
        for _ in range(8):
            crc = crc >> 1 ^ 0xA001 if crc & 1 else crc >> 1
    return crc.to_bytes(2, 'little')


def lrc(b):
    return -sum(b) & 0xFF


def rtu_length(b):
    """Length of an RTU request by its function code; None while unknown."""
    if len(b) < 2:
        return None
    fc = b[1]
    if fc in (1, 2, 3, 4, 5, 6):
        return 8
    if fc in (15, 16):
        return 9 + b[6] if len(b) > 6 else None
    if fc == 23:
        return 13 + b[10] if len(b) > 10 else None
    return {17: 4, 43: 7}.get(fc)


def parse(drive, b, proto, idle):
    """(bytes used, reply) for the frame at the start of b, or None to wait for more."""
    si = b[0] == EOT and (len(b) < 2 or b[1] >= 0x20)
    ascii_ = b[0] == ord(':') and (len(b) < 2 or b[1] >= 0x30)
    kind = 'si' if si else 'ascii' if ascii_ else 'rtu'
    if proto != 'any' and kind != proto:
        return (len(b), b'') if idle else None
    drive.update()
    if kind == 'si':
        r = drive.si_frame(b)
        return r if r or not idle else (len(b), b'')
    if kind == 'ascii':
        end = b.find(b'\r\n')
        if end < 0:
            return (len(b), b'') if idle else None
        try:
            f = bytes.fromhex(b[1:end].decode('ascii'))
        except ValueError:
            return end + 2, b''
        if len(f) < 3 or lrc(f[:-1]) != f[-1]:
            return end + 2, b''
        rep = drive.modbus(f[0], f[1:-1])
        if rep is None:
            return end + 2, b''
        body = bytes([f[0]]) + rep
        return end + 2, b':' + (body + bytes([lrc(body)])).hex().upper().encode() + b'\r\n'
    n = rtu_length(b)
    if n is None and idle:
        n = len(b)                                # unknown function: the whole burst is a frame
    if n is None or len(b) < n:
        return (len(b), b'') if idle else None
    f = b[:n]
    if len(f) < 4 or crc16(f[:-2]) != f[-2:]:
        return n, b''
    rep = drive.modbus(f[0], f[1:-2])
    if rep is None:
        return n, b''
    return n, bytes([f[0]]) + rep + crc16(bytes([f[0]]) + rep)


def log(msg):
    print('%.3f %s' % (time.monotonic(), msg), file=sys.stderr, flush=True)


def main():
    ap = argparse.ArgumentParser(description='Serial drive stand-in (SI, Modbus RTU/ASCII).')
    ap.add_argument('--port', required=True, help='drive side of the pty pair')
    ap.add_argument('--id', type=int, default=1, help='drive id (SI 1..95, Modbus slave)')
    ap.add_argument('--template', required=True, help='TORLERIOSinus parameter template XML')
    ap.add_argument('--proto', choices=('any', 'si', 'rtu', 'ascii'), default='any')
    ap.add_argument('--lines', help="file where ptyfix.so writes the program's RTS/DTR")
    a = ap.parse_args()
    drive = Drive(a.template, a.id)
    drive.port = a.port
    drive.boot = bootloader.BootLoader(a.port, stay=True) if os.environ.get('DRIVE_BOOT') else None
    drive.g3 = bootloader.G3(drive, int(os.environ['DRIVE_G3'])) if os.environ.get('DRIVE_G3') else None
    fd = os.open(a.port, os.O_RDWR | os.O_NOCTTY)
    tty.setraw(fd)
    log('drive id %d, fw %d, %d parameters, %s on %s' % (drive.id, drive.fw, len(drive.params), a.proto, a.port))
    buf, lines = b'', 0
    while True:
        ready = select.select([fd], [], [], 0.05)[0]
        if a.lines and os.path.exists(a.lines):  # RTS and DTR both set, then one dropped:
            with open(a.lines) as f:              # a hardware reset into the boot loader
                was, lines = lines, int(f.read() or 0)
            if was & 6 == 6 and lines & 6 != 6:
                log('hardware reset (RTS/DTR)')
                drive.boot, buf = bootloader.BootLoader(a.port), b''
        if ready:
            buf += os.read(fd, 1024)
        if drive.boot and buf:                    # the boot loader has the line (bootloader.py)
            reply = drive.boot.take(buf)          # None: the drive answers it (below)
            buf = buf if reply is None else b''
            os.write(fd, reply or b'')
            drive.boot = drive.boot if drive.boot.active else None
        if drive.g3:
            os.write(fd, drive.g3.tick())
        while buf and not drive.boot:
            r = parse(drive, buf, a.proto, idle=not ready)
            if r is None:
                break
            used, reply = r
            buf = buf[used:]
            if reply:
                os.write(fd, reply)


if __name__ == '__main__':
    main()
