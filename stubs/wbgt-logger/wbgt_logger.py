#!/usr/bin/env python3
"""Stand-in for the WBGT heat-stress logger on a serial port (a device, not rebuilt).

It opens a pseudo-terminal, links it under the name that RsThread opens for every Linux port
(/de), and speaks the logger protocol: the version query (#v) gets a WBGT frame; Q (auto
power-off), T (clock) and I (record interval) get an ACK; T sets the logger's own clock; once the
interval is set, a record is sent at every interval of that clock, paced at --seconds real
seconds per record; $D gets the indoor and outdoor WBGT of the current reading.

The readings come from a file, cycled, one reading per line:
    indoor-WBGT outdoor-WBGT air-temperature humidity globe-temperature
(blank or comma separated, '#' starts a comment). Records carry the indoor WBGT, or the outdoor
one with --outdoor. Mono's SerialPort needs libptyserial.so preloaded in the program to open a pty.
"""
import argparse, datetime, os, pty, select, signal, sys, time, tty

STX, ETX, EOT, ACK = b'\x02', b'\x03', b'\x04', b'\x06'


def read_readings(path):
    readings = []
    with open(path) as f:
        for line in f:
            fields = line.split('#')[0].replace(',', ' ').split()
            if fields:
                if len(fields) != 5:
                    sys.exit('%s: a reading needs 5 values: %s' % (path, line.strip()))
                readings.append([float(v) for v in fields])
    if not readings:
        sys.exit('%s: no readings' % path)
    return readings


class Logger:
    def __init__(self, readings, seconds, outdoor):
        self.readings, self.seconds, self.outdoor = readings, seconds, outdoor
        self.index = 0
        self.current = readings[0]      # the reading last recorded
        self.clock = datetime.datetime.now().replace(second=0, microsecond=0)
        self.interval = None            # minutes; recording starts when I sets it
        self.due = None                 # real time of the next record

    def command(self, cmd):
        """The answer to one command (the bytes between STX and ETX)."""
        if cmd == b'#v':
            return STX + b'vWBGT STAND-IN LOGGER 1.00' + EOT
        if cmd[:1] == b'Q' and len(cmd) == 2:
            return ACK
        if cmd[:1] == b'T' and len(cmd) == 13 and cmd[1:].isdigit():
            self.clock = datetime.datetime.strptime(cmd[1:].decode(), '%y%m%d%H%M%S')
            self.due = time.time() + self.seconds if self.interval else None
            return ACK
        if cmd[:1] == b'I' and len(cmd) == 4 and cmd[1:].isdigit() and int(cmd[1:]) > 0:
            self.interval = int(cmd[1:])
            self.due = time.time() + self.seconds
            return ACK
        if cmd == b'$D':
            indoor, outdoor = self.current[:2]
            data = '%5.1f     %5.1f ' % (indoor, outdoor)
            return STX + b'Dwi' + data.encode() + b' ' * 44 + EOT
        return b''

    def record(self):
        """The next record frame: the clock moves on by one interval."""
        self.clock += datetime.timedelta(minutes=self.interval)
        self.current = self.readings[self.index % len(self.readings)]
        self.index += 1
        indoor, outdoor, ta, rh, tg = self.current
        wbgt = outdoor if self.outdoor else indoor
        data = '%s,%5.1f,%5.1f,%5.1f,%5.1f' % (self.clock.strftime('%y/%m/%d %H:%M'), wbgt, ta, rh, tg)
        return STX + b'o' + data.encode() + b'    ' + EOT


def main():
    parser = argparse.ArgumentParser(description='WBGT logger stand-in on a pseudo-terminal')
    parser.add_argument('readings', help='readings file, cycled')
    parser.add_argument('--link', default='/de', help='name the pty is linked under (default /de)')
    parser.add_argument('--seconds', type=float, default=60.0, help='real seconds per record (default 60)')
    parser.add_argument('--outdoor', action='store_true', help='records carry the outdoor WBGT')
    args = parser.parse_args()

    logger = Logger(read_readings(args.readings), args.seconds, args.outdoor)
    master, slave = pty.openpty()
    tty.setraw(slave)
    if os.path.islink(args.link):
        os.unlink(args.link)
    os.symlink(os.ttyname(slave), args.link)

    def stop(*_):
        if os.path.islink(args.link):
            os.unlink(args.link)
        sys.exit(0)
    signal.signal(signal.SIGTERM, stop)
    signal.signal(signal.SIGINT, stop)
    print('WBGT logger stand-in on %s (%s)' % (args.link, os.ttyname(slave)), flush=True)

    buf = b''
    while True:
        wait = None if logger.due is None else max(0.0, logger.due - time.time())
        if select.select([master], [], [], wait)[0]:
            buf += os.read(master, 256)
            while STX in buf and ETX in buf[buf.index(STX):]:
                start = buf.index(STX)
                end = buf.index(ETX, start)
                os.write(master, logger.command(buf[start + 1:end]))
                buf = buf[end + 1:]
        if logger.due is not None and time.time() >= logger.due:
            os.write(master, logger.record())
            logger.due += logger.seconds


if __name__ == '__main__':
    main()
