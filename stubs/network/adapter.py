#!/usr/bin/env python3
"""Stands in for serial-to-network adapters (a drive's serial line reached over TCP), since no such
adapter can be attached here. Written from the packet format the program builds (TORLERIOPacket,
NFOTCP.TORLERIO_Discover, NFOConnection):
  frame  DLE STX body DLE ETX, every DLE in the body doubled;
  body   [0]=02 [1]=01 [2..3] clear seed [4..5] checksum (sum of bytes 6.. mod 65536, big-endian)
         [6..11] destination MAC [12..17] source MAC [18..19] type (0x80 in [18] = answer)
         [20..21] id [22..23] payload length, payload; bytes 4.. XORed with a keystream.
One process listens for the discover packet on a UDP port and hands it to each adapter it was
started with; every adapter is a child process of its own (stop one with kill PID). On a discover
an adapter connects to the address and port inside it, sends APPLVALID with its name and MAC,
answers GETVERSION, takes SETALIAS (prints the new name) and passes SERIALDATA to and from a
serial line (e.g. the free end of a pty pair whose other end stubs/drive/drive.py holds).
  adapter.py --discover-port P --adapter NAME MAC [SERIAL] [--adapter ...] [--silent NAME]
--silent NAME: that adapter connects but never sends APPLVALID (a faulty adapter).
Python 3 standard library only.
"""
import argparse, os, random, select, signal, socket, sys, time, tty

TABLE_A = (1417, 3581, 3847, 2835, 4883, 6931, 1059, 4949)
TABLE_B = (9267, 7933, 2645, 7951, 1973, 9377, 2099, 5925)
DLE, STX, ETX = 0x10, 0x02, 0x03
DISCOVER, APPLVALID, SERIALDATA, SERIALPARAM, SETALIAS, GETVERSION = 8, 9, 10, 11, 12, 13


def scramble(body):
    """XORs bytes 4.. with the keystream chosen by the clear bytes 2 and 3 (its own inverse)."""
    seed, reg = body[2], body[3] & 7
    for i in range(4, len(body)):
        body[i] ^= seed & 0xFF
        seed = (seed * TABLE_A[reg] + TABLE_B[reg]) & 0xFFFF


def build(dest, src, mtype, answer, mid, payload=b''):
    body = bytearray([STX, 0x01, random.randrange(256), random.randrange(256), 0, 0])
    body += dest + src
    body += bytes([(mtype >> 8) | (0x80 if answer else 0), mtype & 0xFF, (mid >> 8) & 0xFF, mid & 0xFF,
                   len(payload) >> 8, len(payload) & 0xFF]) + payload
    s = sum(body[6:]) & 0xFFFF
    body[4], body[5] = s >> 8, s & 0xFF
    scramble(body)
    return bytes([DLE, STX]) + body.replace(bytes([DLE]), bytes([DLE, DLE])) + bytes([DLE, ETX])


def cut(buf):
    """Takes every complete frame off the front of buf; returns the parsed packets."""
    out = []
    while True:
        start = buf.find(bytes([DLE, STX]))
        if start < 0:
            return out
        i, end = start + 2, -1
        while i < len(buf) - 1:
            if buf[i] == DLE and buf[i + 1] == DLE:
                i += 2
            elif buf[i] == DLE and buf[i + 1] == ETX:
                end = i
                break
            else:
                i += 1
        if end < 0:
            return out
        body = bytearray(bytes(buf[start + 2:end]).replace(bytes([DLE, DLE]), bytes([DLE])))
        del buf[:end + 2]
        if len(body) < 24:
            continue
        scramble(body)
        length = (body[22] << 8) | body[23]
        if (body[4] << 8 | body[5]) != sum(body[6:]) & 0xFFFF or len(body) < 24 + length:
            log('dropped a frame with a wrong checksum or length')
            continue
        out.append({'dest': bytes(body[6:12]), 'src': bytes(body[12:18]),
                    'type': ((body[18] & 0x7F) << 8) | body[19], 'answer': bool(body[18] & 0x80),
                    'id': (body[20] << 8) | body[21], 'payload': bytes(body[24:24 + length])})


def log(text):
    print(text, flush=True)


def adapter(name, mac, serial, silent, pipe):
    """One adapter: waits for a discover on pipe, then serves one TCP connection at a time."""
    fd = None
    if serial:
        fd = os.open(serial, os.O_RDWR | os.O_NOCTTY | os.O_NONBLOCK)
        tty.setraw(fd)
    sock, rx, mid, zero = None, bytearray(), 0, bytes(6)
    while True:
        fds = [pipe] + ([sock] if sock else []) + ([fd] if fd is not None and sock else [])
        ready = select.select(fds, [], [])[0]
        if pipe in ready:
            data = os.read(pipe, 4096)
            if not data:
                return
            for p in cut(bytearray(data)):
                if p['type'] != DISCOVER or len(p['payload']) < 6 or sock:
                    continue
                ip, port = socket.inet_ntoa(p['payload'][:4]), (p['payload'][4] << 8) | p['payload'][5]
                log('%s: discover from %s:%d' % (name, ip, port))
                try:
                    sock = socket.create_connection((ip, port), timeout=5)
                except OSError as e:
                    log('%s: cannot connect: %s' % (name, e))
                    continue
                sock.settimeout(None)
                if silent:
                    log('%s: connected, sends no APPLVALID' % name)
                else:
                    mid += 1
                    sock.sendall(build(zero, mac, APPLVALID, False, mid, name.encode('ascii', 'replace') + b'\0'))
        if sock and sock in ready:
            data = sock.recv(4096)
            if not data:
                log('%s: connection closed' % name)
                sock.close()
                sock, rx = None, bytearray()
                continue
            rx += data
            for p in cut(rx):
                if p['type'] == APPLVALID and p['answer']:
                    log('%s: connected as %s' % (name, ':'.join('%02X' % b for b in mac)))
                elif p['type'] == GETVERSION:
                    sock.sendall(build(zero, mac, GETVERSION, True, p['id'], b'1.0\0'))
                elif p['type'] == SETALIAS:
                    name = p['payload'].split(b'\0')[0].decode('ascii', 'replace')
                    log('%s: alias set' % name)
                    sock.sendall(build(zero, mac, SETALIAS, True, p['id']))
                elif p['type'] == SERIALDATA:
                    log('%s: serial out %s' % (name, p['payload'].hex()))
                    if fd is not None:
                        os.write(fd, p['payload'])
        if sock and fd is not None and fd in ready:
            time.sleep(0.02)                      # let the rest of a reply arrive
            try:
                data = os.read(fd, 1024)
            except BlockingIOError:
                continue
            log('%s: serial in %s' % (name, data.hex()))
            mid = (mid + 1) & 0xFFFF
            sock.sendall(build(zero, mac, SERIALDATA, False, mid, data))


def main():
    ap = argparse.ArgumentParser(description='network adapter stand-in')
    ap.add_argument('--discover-port', type=int, required=True)
    ap.add_argument('--adapter', nargs='+', action='append', required=True, metavar='NAME MAC [SERIAL]')
    ap.add_argument('--silent', action='append', default=[], metavar='NAME')
    args = ap.parse_args()
    udp = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
    udp.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
    udp.bind(('', args.discover_port))
    children = {}
    for a in args.adapter:
        if len(a) not in (2, 3):
            ap.error('--adapter takes NAME MAC [SERIAL]')
        mac = bytes(int(x, 16) for x in a[1].split(':'))
        r, w = os.pipe()
        pid = os.fork()
        if pid == 0:
            udp.close()
            os.close(w)
            signal.signal(signal.SIGTERM, signal.SIG_DFL)
            adapter(a[0], mac, a[2] if len(a) == 3 else None, a[0] in args.silent, r)
            os._exit(0)
        os.close(r)
        children[pid] = w
        log('%s: pid %d' % (a[0], pid))

    def stop(*_):
        for pid in children:
            try:
                os.kill(pid, signal.SIGTERM)
            except ProcessLookupError:
                pass
        sys.exit(0)
    signal.signal(signal.SIGTERM, stop)
    signal.signal(signal.SIGINT, stop)
    signal.signal(signal.SIGCHLD, signal.SIG_IGN)  # stopped adapters leave no zombies
    log('waiting for discover on UDP port %d' % args.discover_port)
    while True:
        data = udp.recv(4096)
        for pid, w in list(children.items()):
            try:
                os.write(w, data)
            except OSError:                       # that adapter was stopped
                os.close(w)
                del children[pid]


if __name__ == '__main__':
    main()
