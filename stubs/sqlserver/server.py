#!/usr/bin/env python3
"""Stands in for Microsoft SQL Server during development and tests.

Speaks enough TDS 7.4 for System.Data.SqlClient (no TLS) and runs the SQL on
an SQLite file. Stored procedures are SQLite scripts in procs/<name>.sql.

    python3 stubs/sqlserver/server.py --port 1433 --db PATH [--sample]
"""
import argparse
import datetime
import decimal
import os
import re
import signal
import socketserver
import sqlite3
import struct
import sys
import uuid

HERE = os.path.dirname(os.path.abspath(__file__))
PROCS = os.path.join(HERE, 'procs')
COLLATION = b'\x09\x04\xd0\x00\x34'  # SQL_Latin1_General_CP1_CI_AS (code page 1252)
DONE, DONEPROC, DONEINPROC = 0xFD, 0xFE, 0xFF
MORE, ERROR, COUNT, ATTN = 0x01, 0x02, 0x10, 0x20
COMMANDS = {'select': 0xC1, 'with': 0xC1, 'insert': 0xC3, 'replace': 0xC3,
            'delete': 0xC4, 'update': 0xC5}
EXEC_RE = re.compile(r'\s*EXEC(?:UTE)?\s+([\w.\[\]#]+)(.*?)[\s;]*$', re.I | re.S)
SET_RE = re.compile(r'\s*SET\s+\w+', re.I)
ARG_RE = re.compile(r"\s*(?:(@\w+)\s*=\s*)?(N?'(?:[^']|'')*'|[^,]+?)\s*(?:,|$)", re.I | re.S)
INT32 = range(-2**31, 2**31)


class SqlError(Exception):
    def __init__(self, message, number=50000):
        super().__init__(message)
        self.number = number


class Params(dict):
    """Parameter values keyed by lower-case name; lookups ignore case."""
    def __missing__(self, key):
        if key.lower() in self:
            return self[key.lower()]
        raise KeyError(key)


# ---- encoding helpers -------------------------------------------------------

def b_varchar(s):
    b = s.encode('utf-16-le')
    return bytes([len(b) // 2]) + b


def us_varchar(s):
    b = s.encode('utf-16-le')
    return struct.pack('<H', len(b) // 2) + b


def token(kind, body):
    return bytes([kind]) + struct.pack('<H', len(body)) + body


def done(kind, status, command=0, count=0):
    return struct.pack('<BHHQ', kind, status, command, count)


def envchange(kind, new, old):
    return token(0xE3, bytes([kind]) + new + old)


def error_token(message, number, proc=''):
    body = struct.pack('<iBB', number, 1, 16) + us_varchar(message)
    return token(0xAA, body + b_varchar('sqlserver-stub') + b_varchar(proc) + struct.pack('<i', 1))


def plp(data):
    if data is None:
        return b'\xff' * 8
    return struct.pack('<QI', len(data), len(data)) + data + b'\0\0\0\0' if data else b'\0' * 12


# ---- reading request values -------------------------------------------------

def decode(kind, raw):
    if raw is None or kind in (0x22, 0xA5, 0xAD):
        return raw
    return raw.decode('utf-16-le' if kind in (0x63, 0xE7, 0xEF) else 'cp1252', 'replace')


class Reader:
    def __init__(self, data, pos=0):
        self.data, self.pos = data, pos

    def take(self, n):
        chunk = self.data[self.pos:self.pos + n]
        if len(chunk) < n:
            raise SqlError('malformed request')
        self.pos += n
        return chunk

    def unpack(self, fmt):
        return struct.unpack('<' + fmt, self.take(struct.calcsize('<' + fmt)))[0]

    def text(self, chars):
        return self.take(chars * 2).decode('utf-16-le')

    def read_plp(self):
        if self.unpack('Q') == 2**64 - 1:
            return None
        parts = []
        while True:
            size = self.unpack('I')
            if not size:
                return b''.join(parts)
            parts.append(self.take(size))

    def value(self):
        """Reads one TYPE_INFO and value of an RPC parameter; returns a Python value."""
        kind = self.unpack('B')
        if kind in (0x22, 0x23, 0x63):  # image, text, ntext
            self.take(4 if kind == 0x22 else 9)
            n = self.unpack('I')
            return decode(kind, None if n == 0xFFFFFFFF else self.take(n))
        if kind in (0xA7, 0xAF, 0xE7, 0xEF, 0xA5, 0xAD):  # (n)(var)char, (var)binary
            size = self.unpack('H')
            if kind not in (0xA5, 0xAD):
                self.take(5)
            if size == 0xFFFF:
                return decode(kind, self.read_plp())
            n = self.unpack('H')
            return decode(kind, None if n == 0xFFFF else self.take(n))
        if kind in (0x26, 0x68, 0x6D, 0x6E, 0x6F, 0x24, 0x6A, 0x6C):
            self.take(1)
            scale = self.take(2)[1] if kind in (0x6A, 0x6C) else 0
            raw = self.take(self.unpack('B'))
            if not raw:
                return None
            if kind in (0x26, 0x68):
                return int.from_bytes(raw, 'little', signed=len(raw) > 1)
            if kind == 0x6D:
                return struct.unpack('<d' if len(raw) == 8 else '<f', raw)[0]
            if kind == 0x24:
                return str(uuid.UUID(bytes_le=raw)).upper()
            if kind in (0x6A, 0x6C):
                number = decimal.Decimal(int.from_bytes(raw[1:], 'little')).scaleb(-scale)
                return float(number if raw[0] else -number)
            if kind == 0x6E:
                if len(raw) == 4:
                    return struct.unpack('<i', raw)[0] / 10000
                high, low = struct.unpack('<iI', raw)
                return (high << 32 | low) / 10000
            if len(raw) == 4:
                days, minutes = struct.unpack('<HH', raw)
                moment = datetime.datetime(1900, 1, 1) + datetime.timedelta(days, minutes=minutes)
            else:
                days, ticks = struct.unpack('<iI', raw)
                moment = datetime.datetime(1900, 1, 1) + datetime.timedelta(days, ticks / 300)
            return moment.isoformat(' ', 'milliseconds')
        raise SqlError('parameter type 0x%02X is not supported by the stand-in' % kind)


# ---- result sets ------------------------------------------------------------

def column_kind(values, declared):
    values = [v for v in values if v is not None]
    if not values:
        return declared
    if all(type(v) is int for v in values):
        return 'int' if all(v in INT32 for v in values) else 'bigint'
    if all(type(v) in (int, float) for v in values):
        return 'float'
    if all(type(v) is bytes for v in values):
        return 'binary' if max(map(len, values)) <= 8000 else 'binarymax'
    return 'text' if max(len(str(v)) for v in values) <= 4000 else 'textmax'


TYPE_INFO = {
    'int': b'\x26\x04', 'bigint': b'\x26\x08', 'float': b'\x6d\x08',
    'text': b'\xe7\x40\x1f' + COLLATION, 'textmax': b'\xe7\xff\xff' + COLLATION,
    'binary': b'\xa5\x40\x1f', 'binarymax': b'\xa5\xff\xff'}


def cell(kind, v):
    if kind in ('int', 'bigint', 'float'):
        if v is None:
            return b'\0'
        if kind == 'float':
            return b'\x08' + struct.pack('<d', float(v))
        return b'\x04' + struct.pack('<i', v) if kind == 'int' else b'\x08' + struct.pack('<q', v)
    if v is not None:
        v = bytes(v) if kind.startswith('binary') else str(v).encode('utf-16-le')
    if kind.endswith('max'):
        return plp(v)
    return b'\xff\xff' if v is None else struct.pack('<H', len(v)) + v


def result_set(names, rows, declared):
    kinds = [column_kind([r[i] for r in rows], declared.get(n.lower(), 'text'))
             for i, n in enumerate(names)]
    out = bytearray(b'\x81' + struct.pack('<H', len(names)))
    for name, kind in zip(names, kinds):
        out += struct.pack('<IH', 0, 1) + TYPE_INFO[kind] + b_varchar(name)
    for row in rows:
        out += b'\xd1' + b''.join(cell(k, v) for k, v in zip(kinds, row))
    return out


# ---- SQL execution ----------------------------------------------------------

def split_sql(text):
    parts, start = [], 0
    for i, ch in enumerate(text):
        if ch == ';' and sqlite3.complete_statement(text[start:i + 1]):
            parts.append(text[start:i + 1])
            start = i + 1
    parts.append(text[start:])
    return [p for p in parts if p.strip(' \t\r\n;')]


def find_proc(name):
    name = name.replace('[', '').replace(']', '').split('.')[-1]
    for entry in os.listdir(PROCS):
        if entry.lower() == name.lower() + '.sql':
            with open(os.path.join(PROCS, entry), encoding='utf-8') as f:
                return entry[:-4], f.read()
    raise SqlError("Could not find stored procedure '%s'." % name, 2812)


def literal(text, params):
    if text.startswith('@'):
        if text.lower()[1:] not in params:
            raise SqlError('Must declare the scalar variable "%s".' % text, 137)
        return params[text.lower()[1:]]
    if text.upper() == 'NULL':
        return None
    if text.endswith("'"):
        return text[text.index("'") + 1:-1].replace("''", "'")
    try:
        return int(text)
    except ValueError:
        return float(text)


class Session:
    """One client connection's state: its SQLite connection and declared column types."""

    def __init__(self, db_path):
        self.db = sqlite3.connect(db_path, timeout=30, isolation_level=None)
        self.declared = {}
        tables = [r[0] for r in self.db.execute("SELECT name FROM sqlite_master WHERE type='table'")]
        for table in tables:
            for col in self.db.execute('PRAGMA table_info("%s")' % table.replace('"', '""')):
                decl = col[2].upper()
                kind = ('int' if 'INT' in decl else 'float' if re.search('REAL|FLOA|DOUB', decl)
                        else 'text')
                self.declared.setdefault(col[1].lower(), kind)

    def run_proc(self, name, args):
        """Runs procs/<name>.sql; args are (name or '', value) pairs in call order."""
        name, text = find_proc(name)
        m = re.match(r'\s*--\s*params:(.*)', text, re.I)
        declared = [p.strip().lstrip('@:') for p in (m.group(1) if m else '').split(',')]
        declared = [p for p in declared if p]
        params = Params()
        for i, (arg, value) in enumerate(args):
            if not arg and i >= len(declared):
                raise SqlError('Procedure or function %s has too many arguments specified.' % name, 8144)
            params[(arg.lstrip('@') if arg else declared[i]).lower()] = value
        for p in declared:
            if p.lower() not in params:
                raise SqlError("Procedure or function '%s' expects parameter '@%s', which was not supplied."
                               % (name, p), 201)
        yield from self.run_sql(text, params, True)

    def run_sql(self, text, params, in_proc):
        """Yields ('rows', names, rows), ('count', n, command) and ('proc',) events."""
        for statement in split_sql(text):
            m = EXEC_RE.match(statement)
            if m:
                args = [(a or '', literal(v, params)) for a, v in ARG_RE.findall(m.group(2).strip())]
                yield from self.run_proc(m.group(1), args)
                if not in_proc:
                    yield ('proc',)
                continue
            if SET_RE.match(statement):
                continue
            try:
                cur = self.db.execute(statement, params)
            except sqlite3.Error as e:
                raise SqlError(str(e)) from e
            if cur.description:
                yield ('rows', [d[0] for d in cur.description], cur.fetchall())
            elif cur.rowcount >= 0:
                word = statement.split()[0].lower() if statement.split() else ''
                yield ('count', cur.rowcount, COMMANDS.get(word, 0xC3))

    def respond(self, events, in_proc):
        """Turns execution events into TDS tokens; errors end the reply with ERROR + DONE."""
        out, kind = bytearray(), DONEINPROC if in_proc else DONE
        try:
            for event in events:
                if event[0] == 'rows':
                    out += result_set(event[1], event[2], self.declared)
                    out += done(kind, MORE | COUNT, 0xC1, len(event[2]))
                elif event[0] == 'count':
                    out += done(kind, MORE | COUNT, event[2], event[1])
                else:
                    out += b'\x79' + struct.pack('<i', 0) + done(DONEPROC, MORE, 0xE0)
        except SqlError as e:
            return out + error_token(str(e), e.number) + done(DONE, ERROR)
        except Exception as e:  # keep the connection usable whatever went wrong
            return out + error_token('%s: %s' % (type(e).__name__, e), 50000) + done(DONE, ERROR)
        if in_proc:
            return out + b'\x79' + struct.pack('<i', 0) + done(DONEPROC, 0, 0xE0)
        return out + done(DONE, 0)

    def batch(self, data):
        r = Reader(data, struct.unpack_from('<I', data)[0] if len(data) >= 4 else 0)
        return self.respond(self.run_sql(r.data[r.pos:].decode('utf-16-le'), Params(), False), False)

    def rpc(self, data):
        r = Reader(data, struct.unpack_from('<I', data)[0])
        try:
            size = r.unpack('H')
            if size == 0xFFFF:
                proc_id = r.unpack('H')
                name = 'sp_executesql' if proc_id == 10 else 'procedure id %d' % proc_id
            else:
                name = r.text(size)
            r.take(2)
            args = []
            while r.pos < len(data) and data[r.pos] not in (0x80, 0xFF, 0xFE):
                arg = r.text(r.unpack('B'))
                r.take(1)
                args.append((arg, r.value()))
        except SqlError as e:
            return error_token(str(e), e.number) + done(DONE, ERROR)
        if name.lower().split('.')[-1] == 'sp_executesql':
            params = Params((a.lstrip('@').lower(), v) for a, v in args[1:]
                            if a and a.lower() not in ('@stmt', '@params'))
            return self.respond(self.run_sql(args[0][1] if args else '', params, True), True)
        return self.respond(self.run_proc(name, args), True)

    def transaction(self, data):
        """Transaction manager request: begin (5), commit (7) or rollback (8)."""
        request = struct.unpack_from('<H', data, struct.unpack_from('<I', data)[0])[0]
        descriptor = b'\x08' + struct.pack('<Q', id(self))
        try:
            if request == 5:
                self.db.execute('BEGIN')
                return envchange(8, descriptor, b'\0') + done(DONE, 0)
            if request in (7, 8):
                if self.db.in_transaction:
                    self.db.execute('COMMIT' if request == 7 else 'ROLLBACK')
                return envchange(2 + request, b'\0', descriptor) + done(DONE, 0)
        except sqlite3.Error as e:
            return error_token(str(e), 50000) + done(DONE, ERROR)
        return error_token('transaction request %d is not supported' % request, 50000) + done(DONE, ERROR)


# ---- connection handling ----------------------------------------------------

class Handler(socketserver.BaseRequestHandler):
    packet_size = 4096

    def read_message(self):
        data = bytearray()  # header status bits other than EOM (e.g. RESETCONNECTION) are ignored
        while True:
            header = self.recv(8)
            if not header:
                return None, None
            data += self.recv(struct.unpack('>H', header[2:4])[0] - 8)
            if header[1] & 0x01:
                return header[0], bytes(data)

    def recv(self, n):
        buf = b''
        while len(buf) < n:
            chunk = self.request.recv(n - len(buf))
            if not chunk:
                return b''
            buf += chunk
        return buf

    def send(self, payload):
        step, packets = self.packet_size - 8, []
        for i in range(0, max(len(payload), 1), step):
            part = payload[i:i + step]
            last = i + step >= len(payload)
            packets.append(struct.pack('>BBHHBB', 4, 1 if last else 0, len(part) + 8, 0,
                                       (len(packets) + 1) % 256, 0) + part)
        self.request.sendall(b''.join(packets))

    def handle(self):
        session = None
        try:
            while True:
                kind, data = self.read_message()
                if data is None:
                    return
                if kind == 0x12:
                    self.send(self.prelogin())
                elif kind == 0x10:
                    session = Session(self.server.db_path)
                    self.send(self.login(data))
                elif kind == 0x01 and session:
                    self.send(session.batch(data))
                elif kind == 0x03 and session:
                    self.send(session.rpc(data))
                elif kind == 0x0E and session:
                    self.send(session.transaction(data))
                elif kind == 0x06:
                    self.send(done(DONE, ATTN))
                else:
                    self.send(error_token('request type %d is not supported' % kind, 50000)
                              + done(DONE, ERROR))
        except (ConnectionError, OSError):
            pass
        finally:
            if session:
                session.db.close()

    def prelogin(self):
        options = [(0, b'\x0b\x00\x08\x34\x00\x00'), (1, b'\x02'), (2, b'\x00'), (4, b'\x00')]
        offset, head, body = len(options) * 5 + 1, b'', b''
        for kind, value in options:
            head += struct.pack('>BHH', kind, offset + len(body), len(value))
            body += value
        return head + b'\xff' + body

    def login(self, data):
        size = struct.unpack_from('<I', data, 8)[0]
        self.packet_size = min(max(size, 512), 32767) if size else 4096
        offset, chars = struct.unpack_from('<HH', data, 68)
        database = data[offset:offset + chars * 2].decode('utf-16-le') or 'master'
        ack = b'\x01\x74\x00\x00\x04' + b_varchar('Microsoft SQL Server') + b'\x0b\x00\x08\x34'
        out = envchange(1, b_varchar(database), b_varchar('master'))
        out += envchange(7, b'\x05' + COLLATION, b'\x00')
        out += token(0xAD, ack)
        out += envchange(4, b_varchar(str(self.packet_size)), b_varchar('4096'))
        if data[27] & 0x10:  # fExtension: acknowledge no optional features
            out += b'\xae\xff'
        return out + done(DONE, 0)


class Server(socketserver.ThreadingTCPServer):
    daemon_threads = True
    allow_reuse_address = True


def main():
    parser = argparse.ArgumentParser(description='SQL Server stand-in (TDS over SQLite).')
    parser.add_argument('--port', type=int, default=1433)
    parser.add_argument('--db', required=True)
    parser.add_argument('--sample', action='store_true', help='load sample.sql into a new db')
    args = parser.parse_args()
    if not os.path.exists(args.db) or os.path.getsize(args.db) == 0:
        db = sqlite3.connect(args.db)
        for script in ['schema.sql'] + (['sample.sql'] if args.sample else []):
            with open(os.path.join(HERE, script), encoding='utf-8') as f:
                db.executescript(f.read())
        db.commit()
        db.close()
    server = Server(('127.0.0.1', args.port), Handler)
    server.db_path = args.db
    for sig in (signal.SIGTERM, signal.SIGINT):  # SIGINT too: background jobs inherit it ignored
        signal.signal(sig, lambda *_: sys.exit(0))
    print('listening on 127.0.0.1:%d' % server.server_address[1], flush=True)
    try:
        server.serve_forever()
    except SystemExit:
        pass
    finally:
        server.server_close()


if __name__ == '__main__':
    main()
