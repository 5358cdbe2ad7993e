#!/usr/bin/env python3
# Stand-in for the LoRa gateway and its meters (devices, not rebuilt here). It connects to the
# service's TcpPortNo, trying again until the service listens, and answers each frame as the
# meter with that LoRa id would, with the 32-byte status reply. A frame for another id, or with a
# wrong checksum, gets no reply.
# Start: python3 gateway.py HOST PORT LORAID [LORAID ...]
import socket
import sys
import time


class Meter:
    def __init__(self):
        self.status = 0
        self.card = bytes(4)
        self.mac = bytes(6)
        self.water_credit = 0
        self.electricity_credit = 0
        self.water_used = 0
        self.electricity_used = 0

    def reply(self, lora_id):
        le = lambda v: (v & 0xFFFFFFFF).to_bytes(4, "little")
        return (lora_id.to_bytes(4, "big") + bytes([self.status, 0]) + self.card + self.mac
                + le(self.water_credit) + le(self.electricity_credit)
                + le(self.water_used) + le(self.electricity_used))


def answer(meters, frame):
    if len(frame) < 6 or sum(frame[:-1]) & 0xFF != frame[-1]:
        return None
    lora_id = int.from_bytes(frame[0:4], "little")
    meter = meters.get(lora_id)
    if meter is None:
        return None
    # Credit, emergency and power commands: status, format FF, card id, MAC, credits.
    if len(frame) == 25 and frame[5] == 0xFF:
        meter.card, meter.mac = frame[6:10], frame[10:16]
        meter.water_credit += int.from_bytes(frame[16:20], "little")
        meter.electricity_credit += int.from_bytes(frame[20:24], "little")
        if frame[4] != 0xFF:
            meter.status = frame[4]
    return meter.reply(lora_id)


def main():
    host, port = sys.argv[1], int(sys.argv[2])
    meters = {int(i): Meter() for i in sys.argv[3:]}
    while True:
        try:
            link = socket.create_connection((host, port))
        except OSError:
            time.sleep(0.5)
            continue
        print("connected to %s:%d" % (host, port), flush=True)
        with link:
            while True:
                frame = link.recv(256)
                if not frame:
                    break
                reply = answer(meters, frame)
                print("frame %s -> %s" % (frame.hex().upper(), reply.hex().upper() if reply else "no reply"), flush=True)
                if reply:
                    link.sendall(reply)


if __name__ == "__main__":
    main()
