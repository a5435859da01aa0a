// Stand-in for the USB HID layer and the programmer behind it, which cannot be had here. It lists
// one programmer, and answers each report that CMSISDAP writes through dataReceived, in
// the framing CMSISDAP.gHidDevice_dataReceived reads (report id byte first):
// - the programmer's flash commands (0xA0-0xA8, 0xB0, 0xB1) over its 4 MiB storage, which starts
//   erased (0xFF) and, as flash does, only clears bits when written; in the boot loader (0xA8 in,
//   0xA6 out) they reach a firmware area of its own instead;
// - the CMSIS-DAP commands (0x02-0x06, 0x12) over an SWD target: the debug port, the memory
//   access port with address auto-increment, and a target memory of words, where DHCSR always
//   reports the core halted and its register ready.
// A page write (0xA2) takes about a millisecond, as programming a flash page does on the device;
// every other report is answered at once.
// The device's state is static, as the device keeps it across connections, and a test may look at
// it to see what a job wrote.
using System;
using System.Collections.Generic;

namespace JS_Visual_Programmer
{
    public class HIDDevice
    {
        public struct interfaceDetails
        {
            public string product;
            public string serialNumber;
            public string devicePath;
        }

        public delegate void dataReceivedEvent(byte[] message);
        public event dataReceivedEvent dataReceived;
        public bool deviceConnected;

        public const uint PROGRAMMER_ID = 0x4A530001;
        public const uint FIRMWARE_VERSION = 0x00020101;
        public static uint IDCODE = 0x0BB11477;                         // a test may set another target
        private const uint DHCSR = 0xE000EDF0;
        private const uint S_HALT_REGRDY = (1 << 17) | (1 << 16);

        public static readonly byte[] Storage = Erased(4 * 1024 * 1024);
        public static readonly byte[] Firmware = Erased(512 * 1024);
        public static readonly Dictionary<uint, uint> TargetMemory = new Dictionary<uint, uint>();
        public static bool InBootLoader;

        private static readonly byte[][] pageBuffers = { new byte[256], new byte[256] };
        private static uint crcResult;
        private static uint ctrlStat, csw, tar;

        public static interfaceDetails[] getConnectedDevices()
        {
            interfaceDetails programmer = new interfaceDetails();
            programmer.product = "CMSIS-DAP";
            programmer.serialNumber = "0001";
            programmer.devicePath = string.Format(@"\\?\hid#vid_{0:x4}&pid_{1:x4}#0001#{{4d1e55b2-f16f-11cf-88cb-001111000030}}", Common.Common.BURNER_VID, Common.Common.BURNER_PID);
            return new interfaceDetails[] { programmer };
        }

        public HIDDevice(string devicePath, bool useAsyncReads)
        {
            deviceConnected = Common.Common.IsExistBurnerDevice(devicePath);
        }

        public void HIDDevice_Close()
        {
            deviceConnected = false;
        }

        public void HIDDevice_Write(byte[] data)
        {
            if (!deviceConnected)
            {
                throw new InvalidOperationException("device not connected");
            }
            byte[] r = new byte[64];
            r[0] = data[0];
            byte[] mem = InBootLoader ? Firmware : Storage;
            try
            {
                switch (data[0])
                {
                    case 0x02: r[1] = 1; break;                      // connected, SWD
                    case 0x03: case 0x04: case 0x12: break;
                    case 0x05: Transfer(data, r); break;
                    case 0x06: TransferBlock(data, r); break;
                    case 0xA0:
                        Put(r, 2, PROGRAMMER_ID);
                        Put(r, 6, InBootLoader ? 0xFFFFFFFF : FIRMWARE_VERSION);
                        break;
                    case 0xA1: Array.Copy(data, 4, pageBuffers[data[2] & 1], data[1], data[3]); break;
                    case 0xA2:
                        {
                            uint addr = Get(data, 1);
                            byte[] page = pageBuffers[(addr / 256) & 1];
                            for (int i = 0; i < Get(data, 5); i++)
                            {
                                mem[addr + i] &= page[i];
                            }
                            System.Threading.Thread.Sleep(1);
                        }
                        break;
                    case 0xA3: crcResult = Crc(mem, Get(data, 1), Get(data, 5)); break;
                    case 0xA4:
                        {
                            uint addr = Get(data, 2) & ~0xFFFu;
                            int length = data[1] * 4096;
                            Array.Copy(Erased(length), 0, mem, addr, length);
                        }
                        break;
                    case 0xA5: if (data[1] == 1) Put(r, 3, crcResult); break;   // r[2]: idle
                    case 0xA6: InBootLoader = false; break;
                    case 0xA7: r[2] = (byte)(InBootLoader ? 1 : 0); break;
                    case 0xA8: InBootLoader = true; return;               // restarts, no reply
                    case 0xB0:
                        r[2] = data[2];
                        r[3] = data[3];
                        Array.Copy(pageBuffers[data[1] & 1], data[2], r, 4, data[3]);
                        break;
                    case 0xB1: Array.Copy(mem, Get(data, 1), pageBuffers[0], 0, 256); break;
                    default: r[0] = 0xFF; break;                          // unknown command
                }
            }
            catch (SystemException)
            {
                r[1] = 1;                                                 // address out of range
            }
            byte[] report = new byte[65];
            Array.Copy(r, 0, report, 1, r.Length);
            if (dataReceived != null)
            {
                dataReceived(report);
            }
        }

        // DAP_Transfer: data[2] requests from data[3]; the reply holds the count, ACK OK, then the
        // read values.
        private static void Transfer(byte[] data, byte[] r)
        {
            int p = 3, q = 3;
            for (int i = 0; i < data[2]; i++)
            {
                byte req = data[p++];
                if ((req & 0x02) != 0)
                {
                    Put(r, q, Access(req, 0));
                    q += 4;
                }
                else
                {
                    Access(req, Get(data, p));
                    p += 4;
                }
            }
            r[1] = data[2];
            r[2] = 1;
        }

        // DAP_TransferBlock: one request repeated for a 16-bit count of words.
        private static void TransferBlock(byte[] data, byte[] r)
        {
            int count = data[2] | (data[3] << 8);
            byte req = data[4];
            for (int i = 0; i < count; i++)
            {
                if ((req & 0x02) != 0)
                {
                    Put(r, 4 + i * 4, Access(req, 0));
                }
                else
                {
                    Access(req, Get(data, 5 + i * 4));
                }
            }
            r[1] = data[2];
            r[2] = data[3];
            r[3] = 1;
        }

        // One SWD register access; request bit 0 selects the AP, bit 1 reads, bits 2-3 the register.
        private static uint Access(byte req, uint value)
        {
            bool read = (req & 0x02) != 0;
            int reg = req & 0x0C;
            if ((req & 0x01) == 0)
            {
                if (reg == 0x0 && read) return IDCODE;
                if (reg == 0x4)
                {
                    if (read) return ctrlStat | ((ctrlStat & 0x50000000) << 1);  // power-up acks
                    ctrlStat = value;
                }
                return 0;
            }
            switch (reg)
            {
                case 0x0: if (read) return csw; csw = value; return 0;
                case 0x4: if (read) return tar; tar = value; return 0;
                case 0xC:
                    uint result = 0;
                    if (read)
                    {
                        TargetMemory.TryGetValue(tar & ~3u, out result);
                        if ((tar & ~3u) == DHCSR) result |= S_HALT_REGRDY;
                    }
                    else
                    {
                        TargetMemory[tar & ~3u] = value;
                    }
                    // Single increment wraps within the 1 KiB block, as on the real access port.
                    if (((csw >> 4) & 3) == 1) tar = (tar & ~0x3FFu) | ((tar + 4) & 0x3FF);
                    return result;
            }
            return 0;
        }

        private static uint Crc(byte[] mem, uint addr, uint length)
        {
            uint crc = 0xFFFFFFFF;
            for (uint i = 0; i < length; i++)
            {
                crc ^= mem[addr + i];
                for (int j = 0; j < 8; j++)
                {
                    crc = ((crc & 1) != 0) ? (crc >> 1) ^ 0x1EDC6F41 : crc >> 1;
                }
            }
            return ~crc;
        }

        private static byte[] Erased(int length)
        {
            byte[] buf = new byte[length];
            for (int i = 0; i < length; i++) buf[i] = 0xFF;
            return buf;
        }

        private static uint Get(byte[] buf, int offset)
        {
            return BitConverter.ToUInt32(buf, offset);
        }

        private static void Put(byte[] buf, int offset, uint value)
        {
            BitConverter.GetBytes(value).CopyTo(buf, offset);
        }
    }
}
