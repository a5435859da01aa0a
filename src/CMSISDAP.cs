/*
 * Drives a CMSIS-DAP debug probe over USB HID, where each command is a 64-byte report and its
 * reply arrives on the HID receive callback. gHidDevice_dataReceived decodes each reply into the
 * shared recieve_buf and recieve_ack and then signals WaitReadDataEvent. Most command methods
 * write a report and block in WaitAck until that signal or a 25-second timeout, so commands must
 * be issued one at a time. OpenDevice must run first to create the HID handle, and CMSISDapInit or
 * FlashInit must run before other commands because they create the event. SWD register and memory
 * transfers are combined into core halt, register-call and bulk memory copy routines, while vendor
 * commands 0xA0–0xB1 drive a flash protocol of buffer writes, page commits and status polling.
 */
namespace JS_Visual_Programmer
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using JS_Visual_Programmer.Log;
    using JS_Visual_Programmer.Common;

    public class CMSISDAP
    {
        /// <summary>
        /// Payload of the latest successful reply, copied here by the receive handler. Readers pick
        /// their bytes out of it right after WaitAck, and the next reply overwrites it. The largest
        /// copy the handler makes is 60 bytes, for a 0xB0 reply.
        /// </summary>
        private byte[] recieve_buf = new byte[64];
        /// <summary>
        /// Reply outcome set by the receive handler: 1 means success, 2 means the probe reported a
        /// WAIT acknowledge, and 4 covers every other reply. 0xFF is only the reset value set
        /// before a command sequence. WaitAck accepts only 1.
        /// </summary>
        private byte recieve_ack = 0x0FF;
        /// <summary>
        /// Guards the handler's update of recieve_buf and recieve_ack together with the event
        /// signal. The sending side does not take this lock.
        /// </summary>
        private readonly Object lockobj = new object();

        #region Debug
        /// <summary>
        /// Cortex-M core debug registers, reached as ordinary memory words through the access port
        /// by SWDMemWriteWord and SWDMemReadWord.
        /// </summary>
        private const UInt32 DEBUG_DHCSR = 0xE000EDF0;
        private const UInt32 DEBUG_DCRSR = 0xE000EDF4;
        private const UInt32 DEBUG_DCRDR = 0xE000EDF8;
        private const UInt32 DEBUG_DEMCR = 0xE000EDFC;

        private const UInt32 SCB_AIRCR = 0xE000ED0C;

        /// <summary>
        /// DP and AP registers share address offsets, so several names have equal values. Only bits
        /// 2–3 of a value go into a transfer request. DP_ABORT and DP_IDCODE are the same address:
        /// a write reaches ABORT and a read returns IDCODE.
        /// </summary>
        public enum DAPRes { DP_ABORT = 0, DP_IDCODE = 0, DP_CTRL_STAT = 4, DP_SELECT = 8, DP_RDBUFF = 12, AP_CSW = 0, AP_TAR = 4, AP_DRW = 12 }
        public enum DAPResType { DP = 0, AP = 1 }

        /// <summary>
        /// Power-up acknowledge bits in DP CTRL/STAT, polled by CMSISDapInit after it requests
        /// power-up.
        /// </summary>
        private const UInt32 CDBGPWRUPACK = 0x20000000;
        private const UInt32 CSYSPWRUPACK = 0x80000000;

        /// <summary>
        /// DHCSR status bits. HaltCore and Func poll them until the core reports halted or register
        /// transfer done.
        /// </summary>
        private const UInt32 DEBUG_DHCSR_S_HALT = (1 << 17);
        private const UInt32 DEBUG_DHCSR_S_REGRDY = (1 << 16);
        #endregion

        private HIDDevice gHidDevice;
        /// <summary>
        /// Static, so it is shared by every instance. CMSISDapInit and FlashInit replace it with a
        /// new unsignalled event, which drops any signal left over from an earlier reply.
        /// </summary>
        static AutoResetEvent WaitReadDataEvent;

        /// <summary>
        /// Returns true only when a reply arrives within 25 seconds and the handler marked it as
        /// success. A timeout, a WAIT reply (2) or an unrecognised reply (4) all return false.
        /// </summary>
        private Boolean WaitAck()
        {
            if (WaitReadDataEvent.WaitOne(25000) && recieve_ack == 1)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns a new list holding the connected HID interfaces whose device path passes
        /// Common.IsExistBurnerDevice. The list is empty when none match or when enumeration
        /// returns null.
        /// </summary>
        public List<HIDDevice.interfaceDetails> ScanDevice()
        {
            List<HIDDevice.interfaceDetails> InterfaceDetails = new List<HIDDevice.interfaceDetails>();
            HIDDevice.interfaceDetails[] info = HIDDevice.getConnectedDevices();
            InterfaceDetails.Clear();          
            if (info != null && info.Length > 0)
            {
                for (int i = 0; i < info.Length; i++)
                {
                    if (Common.Common.IsExistBurnerDevice(info[i].devicePath))
                    {
                        InterfaceDetails.Add(info[i]);
                    }
                }
            }
            return InterfaceDetails;
        }

        /// <summary>
        /// Does nothing if OpenDevice was never called.
        /// </summary>
        public void CloseDevice()
        {
            if (gHidDevice != null)
            {
                gHidDevice.HIDDevice_Close();
            }
        }

        /// <summary>
        /// Subscribes the reply handler before returning, so replies to later commands are decoded.
        /// Returns the HID object's connection flag. Any exception is logged and reported as false.
        /// </summary>
        public Boolean OpenDevice(string pDevicePath)
        {
            try
            {
                gHidDevice = new HIDDevice(pDevicePath,true);
                gHidDevice.dataReceived += gHidDevice_dataReceived;
                return gHidDevice.deviceConnected;
            }
            catch (Exception ex)
            {
                LogInterface.Instance.WriteException(ex);
                return false;
            }
        }
        /// <summary>
        /// Runs on the HID receive path. It strips the leading report byte, sets the outcome and
        /// payload according to the command byte echoed in the reply, then wakes the waiting
        /// sender.
        /// </summary>
        private void gHidDevice_dataReceived(byte[] pSmsg)            
        {
            try
            {
                int length = 0;
                // pSmsg[0] is the report ID slot, so the reply body starts at index 1 and is one
                // byte shorter than pSmsg.
                if (pSmsg != null)
                {
                    length = pSmsg.Length - 1;
                }
                else
                {
                    return;
                }
                // A report holding only the ID byte is dropped without signalling, so the sender
                // keeps waiting until a later reply or its timeout.
                if (length == 0)
                {
                    return;
                }
                byte[] tmp = new byte[length];
                Array.Copy(pSmsg, 1, tmp, 0, length);
                lock (lockobj)
                {
                    // Defaults to failure. Only the cases below raise it to 1, or to 2 for a WAIT
                    // acknowledge.
                    recieve_ack = 4;
                    switch (tmp[0])
                    {
                        // A connect reply carries the chosen port. Only port 1 counts as success,
                        // which is the SWD port requested by SWJConnect.
                        case 0x02: if (tmp[1] == 1) recieve_ack = 1; break; // SWJ_Connect
                        case 0x03: if (tmp[1] == 0) recieve_ack = 1; break; // SWJ_Disconnect
                        case 0x04: if (tmp[1] == 0) recieve_ack = 1; break; // SWJ_TransferConfigure
                        case 0x12: if (tmp[1] == 0) recieve_ack = 1; break; // SWJ_Sequence
                        // DAP_Transfer reply: byte 1 is the count of completed transfers, byte 2
                        // is the acknowledge, and read data follows from byte 3. Count × 4 bytes
                        // are copied, for example 4 bytes for a single register read.
                        case 0x05: if (tmp[2] == 1) { recieve_ack = 1; Array.Copy(tmp, 3, recieve_buf, 0, tmp[1] * 4); } else if (tmp[2] == 2) recieve_ack = 2; break; // SWD_Res
                        // DAP_TransferBlock reply: bytes 1–2 are the count, byte 3 is the
                        // acknowledge, and data starts at byte 4. Only the low byte of the count
                        // sizes the copy.
                        case 0x06: if (tmp[3] == 1) { recieve_ack = 1; Array.Copy(tmp, 4, recieve_buf, 0, tmp[1] * 4); } else if (tmp[3] == 2) recieve_ack = 2; break; // SWD_MemBlock
                        // Eight bytes follow the status byte; FlashInit reads them as the ID and
                        // then the version, each least significant byte first.
                        case 0xA0: if (tmp[1] == 0) { recieve_ack = 1; Array.Copy(tmp, 2, recieve_buf, 0, 8); } break; // FLASH INIT (ID)
                        case 0xA1: if (tmp[1] == 0) { recieve_ack = 1; } break; // FLASH WRITE BUFFER
                        case 0xA2: if (tmp[1] == 0) { recieve_ack = 1; } break; // FLASH WRITE PAGE
                        case 0xA3: if (tmp[1] == 0) { recieve_ack = 1; } break; // FLASH VERIFY CRC32
                        case 0xA4: if (tmp[1] == 0) { recieve_ack = 1; } break; // FLASH ERASE CHIP
                        // One status byte and a 32-bit value, unpacked by CustomReadStatus.
                        case 0xA5: if (tmp[1] == 0) { recieve_ack = 1; Array.Copy(tmp, 2, recieve_buf, 0, 5); } break; // CustomReadStatus
                        case 0xA6: if (tmp[1] == 0) { recieve_ack = 1; } break; // FLASH UPDATE
                        case 0xA7: if (tmp[1] == 0) { recieve_ack = 1; Array.Copy(tmp, 2, recieve_buf, 0, 1); } break; // CustomBootStatusGet
                        case 0xA8: if (tmp[1] == 0) { recieve_ack = 1; } break; // CustomBootSet
                        // Page data starts at byte 4, and a fixed 60 bytes are copied whatever
                        // count was requested.
                        case 0xB0: if (tmp[1] == 0) { recieve_ack = 1; Array.Copy(tmp, 4, recieve_buf, 0, 60); } break; // CustomReadBuf
                        case 0xB1: if (tmp[1] == 0) { recieve_ack = 1; } break; // CustomReadPage
                        // These command codes are recognised but only signal the waiter, with the
                        // outcome left at 4.
                        case 0xA9: break;
                        case 0xAA: break;
                        case 0xAB: break;
                        case 0xAC: break;
                        case 0xAD: break;
                        case 0xAE: break;
                        case 0xAF: break;
                    }
                    // Signalled for every reply that reaches this point, including unknown command
                    // codes, so a waiting sender never hangs on a reply it cannot decode.
                    WaitReadDataEvent.Set();
                }
            }
            catch (Exception e)
            {
                LogInterface.Instance.WriteException(e);
            }
        }

        /// <summary>
        /// Sends DAP_Connect with port byte 1 to request SWD mode.
        /// </summary>
        private Boolean SWJConnect()
        {
            byte[] buf = new byte[64];

            buf[0] = 0x02;
            buf[1] = 0x01;

            try
            {
                gHidDevice.HIDDevice_Write(buf);

                if (!WaitAck())
                {
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                LogInterface.Instance.WriteException(e);
                return false;
            }
        }
        /// <summary>
        /// DAP_Disconnect has no payload; a status byte of 0 in the reply counts as success.
        /// </summary>
        private Boolean SWJDisconnect()
        {
            byte[] buf = new byte[64];

            buf[0] = 0x03;

            try
            {
                gHidDevice.HIDDevice_Write(buf);

                if (!WaitAck())
                {
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                LogInterface.Instance.WriteException(e);
                return false;
            }
        }
        /// <summary>
        /// Sends a DAP_TransferConfigure report. A status byte of 0 in the reply counts as success.
        /// </summary>
        private Boolean SWJTransferConfigure()
        {
            byte[] buf = new byte[64];

            buf[0] = 0x04;
            buf[1] = 0x00; buf[2] = 100;   // idle cycle
            buf[3] = 0x00; buf[4] = 100;   // wait retry
            buf[5] = 0x00;  // match_retry

            try
            {
                gHidDevice.HIDDevice_Write(buf);

                if (!WaitAck())
                {
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                LogInterface.Instance.WriteException(e);
                return false;
            }
        }
        /// <summary>
        /// Clocks cnt bits out on SWDIO via DAP_SWJ_Sequence. Bits are taken from the data bytes
        /// least significant first.
        /// </summary>
        private Boolean SWJSequence(byte cnt, UInt16 val)
        {
            byte[] buf = new byte[64];

            buf[0] = 0x12;
            buf[1] = cnt;

            // 0x33 is 51 bits. Eight bytes of 0xFF give 64 high bits, of which the probe uses the
            // first 51.
            if (cnt == 0x33)
            {
                for (ushort i = 0; i < 8; i++)
                {
                    buf[2 + i] = 0xFF;
                }
            }
            else
            {
                // Any other count uses up to 16 bits of val. For example 0xE79E is sent as 0x9E
                // then 0xE7.
                buf[2] = (byte)(val & 0xFF);
                buf[3] = (byte)((val >> 8) & 0xFF);
            }

            try
            {
                gHidDevice.HIDDevice_Write(buf);

                if (!WaitAck())
                {
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                LogInterface.Instance.WriteException(e);
                return false;
            }
        }
        /// <summary>
        /// Brings the SWD link up and prepares the debug port and access port 0 for memory
        /// transfers. It returns false at the first failed step and also when the IDCODE differs
        /// from the one value this code accepts. id receives the IDCODE; id0 is not written.
        /// </summary>
        public Boolean CMSISDapInit(ref UInt32 id, ref UInt32 id0)
        {
            UInt32 v = 0x00000000;

            // Resets the reply event and outcome before the first command of a session.
            WaitReadDataEvent = new AutoResetEvent(false);
            recieve_ack = 0xFF;
            if (!SWJConnect())
            {
                return false;
            }
            // Line reset, two 16-bit sequences, another line reset, then 8 low bits. The DP only
            // answers the IDCODE read after this order.
            if (!SWJSequence(0x33, 0xFFFF))
            {
                return false;
            }
            if (!SWJSequence(0x10, 0xE79E))
            {
                return false;
            }
            if (!SWJSequence(0x10, 0xB76D))
            {
                return false;
            }
            if (!SWJSequence(0x33, 0xFFFF))
            {
                return false;
            }
            if (!SWJSequence(0x08, 0x0000))
            {
                return false;
            }
            if (!SWDResRead(DAPRes.DP_IDCODE, ref id, DAPResType.DP))
            {
                return false;
            }
            // Any other debug port ID aborts initialisation after the ID has been stored in id.
            if (id != 0x0BB11477)
            {
                return false;
            }
            // Selects AP 0 and register bank 0, so the later CSW, TAR and DRW offsets hit the
            // memory access port.
            if (!SWDResWrite(DAPRes.DP_SELECT, 0x00000000, DAPResType.DP))
            {
                return false;
            }
            // Sets bits 28 and 30 to request debug and system power-up.
            if (!SWDResWrite(DAPRes.DP_CTRL_STAT, 0x50000000, DAPResType.DP))
            {
                return false;
            }
            // Polls until both acknowledge bits (29 and 31) are set. The only bound is each read's
            // own timeout, so a target that never acknowledges keeps this loop running.
            do
            {
                if (!SWDResRead(DAPRes.DP_CTRL_STAT, ref v, DAPResType.DP))
                {
                    return false;
                }
            } while ((v & (CDBGPWRUPACK | CSYSPWRUPACK)) != (CDBGPWRUPACK | CSYSPWRUPACK));
            // Writes bits 1–4 of ABORT before the access port is first used.
            if (!SWDResWrite(DAPRes.DP_ABORT, 0x0000001E, DAPResType.DP))
            {
                return false;
            }
            // Bits 28 and 30 stay set so the power-up requests remain active while bits 8–11 are
            // added.
            if (!SWDResWrite(DAPRes.DP_CTRL_STAT, 0x50000F00, DAPResType.DP))
            {
                return false;
            }
            if (!SWDResWrite(DAPRes.DP_SELECT, 0x00000000, DAPResType.DP))
            {
                return false;
            }
            // The CSW value sets 32-bit word accesses with address auto-increment for the later
            // memory transfers.
            if (!SWDResWrite(DAPRes.AP_CSW, 0x23000012, DAPResType.AP))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds a single DAP_Transfer: DAP index 0, one transfer, a request byte, and the 32-bit
        /// value least significant byte first. Request bit 0 selects AP; bits 2–3 come from reg.
        /// For example AP_TAR gives 0x01 | 0x04 = 0x05.
        /// </summary>
        private Boolean SWDResWrite(DAPRes reg, UInt32 data, DAPResType IsAP)
        {
            byte[] buf = new byte[64];

            byte ap_v = (byte)((IsAP == DAPResType.AP) ? 0x01 : 0x00);
            buf[0] = 0x05;
            buf[1] = 0x00;
            buf[2] = 0x01;
            buf[3] = (byte)(ap_v | ((byte)(reg) & 0x0C));

            buf[4] = (byte)(data & 0xFF);
            buf[5] = (byte)((data >> 8) & 0xFF);
            buf[6] = (byte)((data >> 16) & 0xFF);
            buf[7] = (byte)((data >> 24) & 0xFF);

            try
            {
                gHidDevice.HIDDevice_Write(buf);

                if (!WaitAck())
                {
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                LogInterface.Instance.WriteException(e);
                return false;
            }
        }
        /// <summary>
        /// Same request layout as SWDResWrite with bit 1 set for a read. For example DP_CTRL_STAT
        /// gives 0x02 | 0x04 = 0x06. The value comes from the first four payload bytes.
        /// </summary>
        private Boolean SWDResRead(DAPRes reg, ref UInt32 data, DAPResType IsAP)
        {
            byte[] buf = new byte[64];

            byte ap_v = (byte)((IsAP == DAPResType.AP) ? 0x03 : 0x02);
            buf[0] = 0x05;
            buf[1] = 0x00;
            buf[2] = 0x01;
            buf[3] = (byte)(ap_v | ((byte)(reg) & 0x0C));

            try
            {
                gHidDevice.HIDDevice_Write(buf);

                if (!WaitAck())
                {
                    return false;
                }
                data = (UInt32)(recieve_buf[0]) | ((UInt32)(recieve_buf[1]) << 8) | ((UInt32)(recieve_buf[2]) << 16) | ((UInt32)(recieve_buf[3]) << 24);
                return true;
            }
            catch (Exception e)
            {
                LogInterface.Instance.WriteException(e);
                return false;
            }
        }
        /// <summary>
        /// Packs two AP transfers into one report: request 0x05 writes TAR with the address, then
        /// 0x0D writes DRW with the data. The CSW set in CMSISDapInit fixes the access size.
        /// </summary>
        private Boolean SWDMemWriteWord(UInt32 addr, UInt32 data)
        {
            byte[] buf = new byte[64];

            buf[0] = 0x05;
            buf[1] = 0x00;
            buf[2] = 0x02;
            buf[3] = 0x05;
            buf[4] = (byte)(addr & 0xFF);
            buf[5] = (byte)((addr >> 8) & 0xFF);
            buf[6] = (byte)((addr >> 16) & 0xFF);
            buf[7] = (byte)((addr >> 24) & 0xFF);

            // 0x0D is an AP write to offset 0x0C, the DRW data register.
            buf[8] = 0x0D;
            buf[9] = (byte)(data & 0xFF);
            buf[10] = (byte)((data >> 8) & 0xFF);
            buf[11] = (byte)((data >> 16) & 0xFF);
            buf[12] = (byte)((data >> 24) & 0xFF);

            try
            {
                gHidDevice.HIDDevice_Write(buf);

                if (!WaitAck())
                {
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                LogInterface.Instance.WriteException(e);
                return false;
            }
        }
        /// <summary>
        /// Writes TAR, then requests 0x0F, an AP read of DRW. The probe returns that read value,
        /// assembled from the first four payload bytes.
        /// </summary>
        private Boolean SWDMemReadWord(UInt32 addr, ref UInt32 data)
        {
            byte[] buf = new byte[64];

            buf[0] = 0x05;
            buf[1] = 0x00;
            buf[2] = 0x02;
            buf[3] = 0x05;
            buf[4] = (byte)(addr & 0xFF);
            buf[5] = (byte)((addr >> 8) & 0xFF);
            buf[6] = (byte)((addr >> 16) & 0xFF);
            buf[7] = (byte)((addr >> 24) & 0xFF);

            buf[8] = 0x0F;

            try
            {
                gHidDevice.HIDDevice_Write(buf);

                if (!WaitAck())
                {
                    return false;
                }
                data = (UInt32)(recieve_buf[0]) | ((UInt32)(recieve_buf[1]) << 8) | ((UInt32)(recieve_buf[2]) << 16) | ((UInt32)(recieve_buf[3]) << 24);
                return true;
            }
            catch (Exception e)
            {
                LogInterface.Instance.WriteException(e);
                return false;
            }
        }
        /// <summary>
        /// Sends DAP_TransferBlock writing cnt words to DRW from the address already in TAR. The
        /// 5-byte header plus 4 bytes per word must fit 64 bytes, so 14 words (61 bytes) is the
        /// most one report can hold. databuf must hold at least cnt × 4 bytes.
        /// </summary>
        private Boolean SWDMemWriteBlock(byte cnt, byte[] databuf)
        {
            byte[] buf = new byte[64];

            buf[0] = 0x06;
            buf[1] = 0x00;
            buf[2] = cnt;
            buf[3] = 0x00;
            buf[4] = 0x0D;

            for (byte i = 0; i < cnt; i++)
            {
                buf[5 + i * 4] = databuf[4 * i];
                buf[6 + i * 4] = databuf[1 + 4 * i];
                buf[7 + i * 4] = databuf[2 + 4 * i];
                buf[8 + i * 4] = databuf[3 + 4 * i];
            }

            try
            {
                gHidDevice.HIDDevice_Write(buf);

                if (!WaitAck())
                {
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                LogInterface.Instance.WriteException(e);
                return false;
            }
        }
        /// <summary>
        /// Block-reads cnt words from DRW starting at the current TAR. The reply payload, at most
        /// 60 bytes, limits cnt to 15 words; MemRead uses at most 14.
        /// </summary>
        private Boolean SWDMemReadBlock(byte cnt, byte[] databuf)
        {
            byte[] buf = new byte[64];

            buf[0] = 0x06;
            buf[1] = 0x00;
            buf[2] = cnt;
            buf[3] = 0x00;
            buf[4] = 0x0F;

            try
            {
                gHidDevice.HIDDevice_Write(buf);

                if (!WaitAck())
                {
                    return false;
                }
                Array.Copy(recieve_buf, 0, databuf, 0, cnt * 4);

                return true;
            }
            catch (Exception e)
            {
                LogInterface.Instance.WriteException(e);
                return false;
            }
        }

        /// <summary>
        /// Enables debug and halts the core, waits for the halt, then resets the system and waits
        /// for the core to halt again. The core therefore ends up halted at the reset state, ready
        /// for Func or flash work.
        /// </summary>
        public Boolean HaltCore()
        {
            UInt32 v = 0;

            // Bit 0 of DEMCR enables the reset vector catch, which makes the core halt again right
            // after the reset below.
            if (!SWDMemWriteWord(DEBUG_DEMCR, 0x00000001))
            {
                return false;
            }

            // Debug key in the upper half, with C_HALT (bit 1) and C_DEBUGEN (bit 0) set.
            if (!SWDMemWriteWord(DEBUG_DHCSR, (0xA05Fu << 16) | (1 << 1) | (1 << 0)))
            {
                return false;
            }

            if (!SWDMemReadWord(DEBUG_DHCSR, ref v))
            {
                return false;
            }

            // Polls until S_HALT and S_REGRDY are both set. There is no limit other than each
            // read's own timeout.
            do
            {
                if (!SWDMemReadWord(DEBUG_DHCSR, ref v))
                {
                    return false;
                }
            } while ((v & (DEBUG_DHCSR_S_HALT | DEBUG_DHCSR_S_REGRDY)) != (DEBUG_DHCSR_S_HALT | DEBUG_DHCSR_S_REGRDY));

            // Key 0x05FA with SYSRESETREQ (bit 2) resets the system. The vector catch set above
            // then halts the core again.
            if (!SWDMemWriteWord(SCB_AIRCR, (0x05fa << 16) | (1 << 2)))
            {
                return false;
            }

            do
            {
                if (!SWDMemReadWord(DEBUG_DHCSR, ref v))
                {
                    return false;
                }
            } while ((v & (DEBUG_DHCSR_S_HALT | DEBUG_DHCSR_S_REGRDY)) != (DEBUG_DHCSR_S_HALT | DEBUG_DHCSR_S_REGRDY));

            return true;
        }
        /// <summary>
        /// Starts the halted core at address func. func is loaded into register 15 (PC), and C_HALT
        /// is then cleared so the core resumes there. parm0–parm2 are not sent to the target.
        /// </summary>
        public Boolean Func(UInt32 func, UInt32 parm0, UInt32 parm1, UInt32 parm2)
        {
             UInt32 v = 0;

             if (!SWDMemWriteWord(DEBUG_DCRDR, func))
             {
                 return false;
             }

            // Bit 16 selects a register write and 15 selects PC. The value is taken from DCRDR,
            // written just above.
            if (!SWDMemWriteWord(DEBUG_DCRSR, (1 << 16) | 15))
            {
                return false;
            }

            // S_REGRDY signals that the register write has completed, and DHCSR may only be
            // changed after that.
            do
            {
                if (!SWDMemReadWord(DEBUG_DHCSR, ref v))
                {
                    return false;
                }
            } while ((v & DEBUG_DHCSR_S_REGRDY) == 0);

            // Writes the key with only C_DEBUGEN, which clears C_HALT and lets the core run from
            // the new PC.
            if (!SWDMemWriteWord(DEBUG_DHCSR, (0xA05Fu << 16) | (1 << 0)))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Copies cnt bytes from databuf to target memory at addr. It works in 1024-byte windows,
        /// each sent as block writes of up to 56 bytes, and checks bit 5 of CTRL/STAT after every
        /// window. For example, cnt 1500 makes 2 windows: 19 chunks (18 × 56 + 16 bytes), then 476
        /// bytes in 9 chunks (8 × 56 + 28 bytes).
        /// </summary>
        public Boolean MemWrite(int cnt, UInt32 addr, byte[] databuf)
        {
            byte[] iobuf = new byte[64];
            UInt32 v = 0;

            int c = cnt;

            for (int j = 0; j < ((cnt + 0x3FF) / 0x400); j++)     // 1024
            {
                // TAR, the transfer address, is reloaded every 1024 bytes because auto-increment
                // is only relied on within one 1 KB window.
                if (!SWDResWrite(DAPRes.AP_TAR, (UInt32)(addr + j * 0x400), DAPResType.AP))
                {
                    return false;
                }

                // The last window takes only the remaining bytes, for example 476 of 1500.
                int c1 = (c >= 0x400) ? 0x400 : c;
                // The chunk count is taken before the loop, which shrinks c1.
                int k, chunks = (c1 + 55) / 56;
                for (k = 0; k < chunks; k++)
                {
                    // Chunks hold 56 bytes, which is 14 words, the largest block that fits one
                    // report.
                    int c2 = (c1 >= 56) ? 56 : c1;
                    Array.Copy(databuf, k * 56 + j * 0x400, iobuf, 0, c2);

                    // A partial chunk is rounded up to whole words. For example 30 bytes become
                    // (30 + 3) / 4 = 8 words.
                    if (!SWDMemWriteBlock((byte)((c2 + 3) / 4), iobuf))
                    {
                        return false;
                    }

                    c1 = c1 - 56;
                }

                if (!SWDResRead(DAPRes.DP_CTRL_STAT, ref v, DAPResType.DP))
                {
                    return false;
                }

                // Bit 5 set in CTRL/STAT after a window makes the whole copy fail.
                if ((v & (0x1 << 5)) != 0)
                {
                    return false;
                }

                // Can go negative after the last window; the loop ends anyway because the window
                // count was fixed at the start.
                c = c - 0x400;
            }

            return true;
        }
        /// <summary>
        /// Mirror of MemWrite that reads cnt bytes from addr into databuf, which must hold at least
        /// cnt bytes. The windows, chunk sizes and bit-5 check are the same.
        /// </summary>
        public Boolean MemRead(int cnt, UInt32 addr, byte[] databuf)
        {
            byte[] iobuf = new byte[64];
            UInt32 v = 0;

            int c = cnt;

            for (int j = 0; j < ((cnt + 0x3FF) / 0x400); j++)
            {
                // Same TAR reload as in MemWrite.
                if (!SWDResWrite(DAPRes.AP_TAR, (UInt32)(addr + j * 0x400), DAPResType.AP))
                {
                    return false;
                }

                int c1 = (c >= 0x400) ? 0x400 : c;
                // The chunk count is taken before the loop, which shrinks c1.
                int k, chunks = (c1 + 55) / 56;
                for (k = 0; k < chunks; k++)
                {
                    int c2 = (c1 >= 56) ? 56 : c1;

                    if (!SWDMemReadBlock((byte)((c2 + 3) / 4), iobuf))
                    {
                        return false;
                    }

                    // Copies only c2 bytes, so a partial last chunk writes no bytes past cnt in
                    // databuf, even though whole words were read.
                    Array.Copy(iobuf, 0, databuf, k * 56 + j * 0x400, c2);

                    c1 = c1 - 56;
                }

                if (!SWDResRead(DAPRes.DP_CTRL_STAT, ref v, DAPResType.DP))
                {
                    return false;
                }

                if ((v & (0x1 << 5)) != 0)
                {
                    return false;
                }

                c = c - 0x400;
            }

            return true;
        }
        /// <summary>
        /// MemWriteWord and MemReadWord expose the single-word transfers and return their result
        /// unchanged.
        /// </summary>
        public Boolean MemWriteWord(UInt32 addr, UInt32 data)
        {
            if (!SWDMemWriteWord(addr, data))
            {
                return false;
            }
            return true;
        }
        public Boolean MemReadWord(UInt32 addr, ref UInt32 data)
        {
            if (!SWDMemReadWord(addr, ref data))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Sends vendor status query 0xA5 with a type byte. On success, status gets the first
        /// payload byte and data the next four, least significant first. Type 0 is used for flash
        /// busy polling and type 1 for the CRC result.
        /// </summary>
        private Boolean CustomReadStatus(byte type, ref UInt32 status, ref UInt32 data)
        {
            byte[] buf = new byte[64];

            buf[0] = 0xA5;
            buf[1] = type;

            try
            {
                gHidDevice.HIDDevice_Write(buf);

                if (!WaitAck())
                {
                    return false;
                }
                status = recieve_buf[0];
                data = (UInt32)(recieve_buf[1]) | ((UInt32)(recieve_buf[2]) << 8) | ((UInt32)(recieve_buf[3]) << 16) | ((UInt32)(recieve_buf[4]) << 24);

                return true;
            }
            catch (Exception e)
            {
                LogInterface.Instance.WriteException(e);
                return false;
            }
        }
        /// <summary>
        /// Sends erase command 0xA4 with the size byte and then the address least significant byte
        /// first. The ack only confirms the command was accepted; FlashChipErase polls status for
        /// completion.
        /// </summary>
        private Boolean CustomErase(int addr, byte erase_size)
        {
            byte[] buf = new byte[64];

            buf[0] = 0xA4;
            buf[1] = erase_size;
            buf[2] = (byte)(addr & 0xFF);
            buf[3] = (byte)((addr >> 8) & 0xFF);
            buf[4] = (byte)((addr >> 16) & 0xFF);
            buf[5] = (byte)((addr >> 24) & 0xFF);

            try
            {
                gHidDevice.HIDDevice_Write(buf);

                if (!WaitAck())
                {
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                LogInterface.Instance.WriteException(e);
                return false;
            }
        }
        /// <summary>
        /// Sends 0xA3 with address and length, each 4 bytes least significant first. The CRC itself
        /// is fetched later through CustomReadStatus type 1.
        /// </summary>
        private Boolean CustomVerify(int addr, int length)
        {
            byte[] buf = new byte[64];

            buf[0] = 0xA3;
            buf[1] = (byte)(addr & 0xFF);
            buf[2] = (byte)((addr >> 8) & 0xFF);
            buf[3] = (byte)((addr >> 16) & 0xFF);
            buf[4] = (byte)((addr >> 24) & 0xFF);
            buf[5] = (byte)(length & 0xFF);
            buf[6] = (byte)((length >> 8) & 0xFF);
            buf[7] = (byte)((length >> 16) & 0xFF);
            buf[8] = (byte)((length >> 24) & 0xFF);

            try
            {
                gHidDevice.HIDDevice_Write(buf);

                if (!WaitAck())
                {
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                LogInterface.Instance.WriteException(e);
                return false;
            }
        }
        /// <summary>
        /// Sends 0xA8 without waiting for a reply, so success only means the report was written.
        /// </summary>
        private Boolean CustomBootSet()
        {
            byte[] buf = new byte[64];

            buf[0] = 0xA8;

            try
            {
                gHidDevice.HIDDevice_Write(buf);

                return true;
            }
            catch (Exception e)
            {
                LogInterface.Instance.WriteException(e);
                return false;
            }
        }
        /// <summary>
        /// Loads up to 60 data bytes into device page buffer page at byte offset. The header order
        /// is offset, page, count, and the data fills from byte 4, so 4 + 60 = 64 bytes at most.
        /// </summary>
        private Boolean CustomWriteBuf(byte offset, byte page, byte cnt, byte[] databuf)
        {
            byte[] buf = new byte[64];

            buf[0] = 0xA1;
            buf[1] = offset;
            buf[2] = page;
            buf[3] = cnt;

            Array.Copy(databuf, 0, buf, 4, cnt);

            try
            {
                gHidDevice.HIDDevice_Write(buf);

                if (!WaitAck())
                {
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                LogInterface.Instance.WriteException(e);
                return false;
            }
        }
        /// <summary>
        /// The header order here is page, offset, count, unlike CustomWriteBuf. The data comes from
        /// the fixed 60-byte payload of the 0xB0 reply, of which cnt bytes are copied.
        /// </summary>
        private Boolean CustomReadBuf(byte offset, byte page, byte cnt, ref byte[] databuf)
        {
            byte[] buf = new byte[64];

            buf[0] = 0xB0;
            buf[1] = page;
            buf[2] = offset;
            buf[3] = cnt;

            try
            {
                gHidDevice.HIDDevice_Write(buf);

                if (!WaitAck())
                {
                    return false;
                }

                Array.Copy(recieve_buf, 0, databuf, 0, cnt);
                return true;
            }
            catch (Exception e)
            {
                LogInterface.Instance.WriteException(e);
                return false;
            }
        }
        /// <summary>
        /// Commits the buffered page to flash at addr with length cnt, each 4 bytes least
        /// significant first.
        /// </summary>
        private Boolean CustomWritePage(UInt32 addr, int cnt)
        {
            byte[] buf = new byte[64];

            buf[0] = 0xA2;
            buf[1] = (byte)(addr & 0xFF);
            buf[2] = (byte)((addr >> 8) & 0xFF);
            buf[3] = (byte)((addr >> 16) & 0xFF);
            buf[4] = (byte)((addr >> 24) & 0xFF);
            buf[5] = (byte)(cnt & 0xFF);
            buf[6] = (byte)((cnt >> 8) & 0xFF);
            buf[7] = (byte)((cnt >> 16) & 0xFF);
            buf[8] = (byte)((cnt >> 24) & 0xFF);

            try
            {
                gHidDevice.HIDDevice_Write(buf);

                if (!WaitAck())
                {
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                LogInterface.Instance.WriteException(e);
                return false;
            }
        }
        /// <summary>
        /// Asks the device to load the page at addr. FlashReadPage then polls status and fetches
        /// the data with CustomReadBuf.
        /// </summary>
        private Boolean CustomReadPage(UInt32 addr)
        {
            byte[] buf = new byte[64];

            buf[0] = 0xB1;
            buf[1] = (byte)(addr & 0xFF);
            buf[2] = (byte)((addr >> 8) & 0xFF);
            buf[3] = (byte)((addr >> 16) & 0xFF);
            buf[4] = (byte)((addr >> 24) & 0xFF);

            try
            {
                gHidDevice.HIDDevice_Write(buf);

                if (!WaitAck())
                {
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                LogInterface.Instance.WriteException(e);
                return false;
            }
        }
        /// <summary>
        /// Starts a flash session: it resets the reply event and outcome like CMSISDapInit, then
        /// sends 0xA0 and reads two 32-bit words from the 8-byte reply into id and version.
        /// </summary>
        public Boolean FlashInit(ref UInt32 id, ref UInt32 version)
        {
            byte[] buf = new byte[64];

            WaitReadDataEvent = new AutoResetEvent(false);
            recieve_ack = 0xFF;

            buf[0] = 0xA0;

            try
            {
                gHidDevice.HIDDevice_Write(buf);

                if (!WaitAck())
                {
                    return false;
                }
                id = (UInt32)(recieve_buf[0]) | ((UInt32)(recieve_buf[1]) << 8) | ((UInt32)(recieve_buf[2]) << 16) | ((UInt32)(recieve_buf[3]) << 24);

                version = (UInt32)(recieve_buf[4]) | ((UInt32)(recieve_buf[5]) << 8) | ((UInt32)(recieve_buf[6]) << 16) | ((UInt32)(recieve_buf[7]) << 24);

                return true;
            }
            catch (Exception e)
            {
                LogInterface.Instance.WriteException(e);
                return false;
            }
        }

        /// <summary>
        /// Writes cnt bytes from databuf to the flash page at addr. It fills a device page buffer
        /// in 60-byte pieces, waits for flash status 0, then commits the page.
        /// </summary>
        public Boolean FlashWritePage(int cnt, UInt32 addr, byte[] databuf)
        {
            UInt32 st = 0;
            UInt32 data = 0;
            byte[] iobuf = new byte[64];

            // Picks page buffer 0 or 1 from bit 8 of addr, so consecutive 256-byte pages alternate
            // buffers. For example addr 0x300 gives 3 & 1 = 1 and addr 0x200 gives 0.
            int i = (((int)addr) / 256) & 1;

            int c = cnt;

            int j;
            // cnt 256 gives (256 + 59) / 60 = 5 pieces of 60, 60, 60, 60 and 16 bytes at offsets
            // 0, 60, 120, 180 and 240. The offset is one byte, so only pieces starting below 256
            // are placed as intended.
            for (j = 0; j < ((cnt + 59) / 60); j++)
            {
                int c1 = (c >= 60) ? 60 : c;

                Array.Copy(databuf, j * 60, iobuf, 0, c1);

                if (!CustomWriteBuf((byte)(j * 60), (byte)i, (byte)c1, iobuf))
                {
                    return false;
                }
                c = c - 60;
            }

            // Loops until status type 0 reads 0 before committing. The only limit is each query's
            // own timeout.
            while (true)
            {
                if (!CustomReadStatus(0, ref st, ref data))
                {
                    return false;
                }

                if (st == 0)
                {
                    break;
                }
            }

            if (!CustomWritePage(addr, cnt))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads cnt bytes of the flash page at addr into databuf, which must hold at least cnt
        /// bytes. It asks the device to load the page, allows up to 5 status polls for it to
        /// finish, and then fetches the data in 60-byte pieces.
        /// </summary>
        public Boolean FlashReadPage(int cnt, UInt32 addr, ref byte[] databuf)
        {
            UInt32 st = 0;
            UInt32 data = 0;
            byte[] iobuf = new byte[64];

            // Reads always come from page buffer 0, unlike writes, which alternate buffers.
            int i = 0;

            UInt32 c = (UInt32)cnt;

            UInt32 j;
            UInt32 k = ((c + 59) / 60);

            if (!CustomReadPage(addr))
            {
                return false;
            }

            // Fails if the fifth poll still shows a nonzero status.
            for (int l = 0; l < 5; l++)
            {
                if (!CustomReadStatus(0, ref st, ref data))
                {
                    return false;
                }

                if (st != 0)
                {
                    if (l == 4)
                    {
                        return false;
                    }
                }
                else
                {
                    // Setting l to 4 ends the loop after the first zero status.
                    l = 4;
                }
            }

            // Same 60-byte split as in FlashWritePage. For example cnt 256 needs 5 reads, the last
            // one of 16 bytes.
            for (j = 0; j < k; j++)
            {
                UInt32 c1 = (c >= 60) ? 60 : c;

                if (!CustomReadBuf((byte)(j * 60), (byte)i, (byte)c1, ref iobuf))
                {
                    return false;
                }

                Array.Copy(iobuf, 0, databuf, j * 60, c1);

                c = c - 60;
            }

            return true;
        }
        /// <summary>
        /// Starts an erase and then polls status type 0 until it reads 0. Any failed query ends the
        /// wait with false.
        /// </summary>
        public Boolean FlashChipErase(int addr, byte erase_size)
        {
            UInt32 st = 0;
            UInt32 data = 0;

            if (!CustomErase(addr, erase_size))
            {
                return false;
            }

            while (true)
            {
                if (!CustomReadStatus(0, ref st, ref data))
                {
                    return false;
                }

                if (st == 0)
                {
                    break;
                }
            }

            return true;
        }
        /// <summary>
        /// Starts a CRC over length bytes at addr, then polls status type 1 until it reads 0. value
        /// is rewritten by every poll, so it holds the 32-bit word from the final reply.
        /// </summary>
        public Boolean FlashCrcVerify(int addr, int length, ref UInt32 value)
        {
            byte type = 1;
            UInt32 st = 0;

            if (!CustomVerify(addr, length))
            {
                return false;
            }

            while (true)
            {
                if (!CustomReadStatus(type, ref st, ref value))
                {
                    return false;
                }

                if (st == 0)
                {
                    break;
                }
            }

            return true;
        }
        /// <summary>
        /// Sends 0xA6 with the type byte; success requires the reply status byte to be 0.
        /// </summary>
        public Boolean FlashUpdate(byte type)
        {
            byte[] buf = new byte[64];

            buf[0] = 0xA6;
            buf[1] = type;

            try
            {
                gHidDevice.HIDDevice_Write(buf);

                if (!WaitAck())
                {
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                LogInterface.Instance.WriteException(e);
                return false;
            }
        }
        /// <summary>
        /// Sends the boot request, waits a second, then reopens the flash session. The result is
        /// true only when the version word read back is 0xFFFFFFFF.
        /// </summary>
        public Boolean BootPermissionGet()
        {
            UInt32 val = 0;
            UInt32 id = 0;

            if (!CustomBootSet())            
            {
                return false;
            }

            // Gives the device a second to act on 0xA8 before the next command is sent.
            Common.Common.DelayMS(1000);

            // FlashInit creates a new event, so any signal caused by a reply to 0xA8 is dropped
            // before this command waits.
            if (!FlashInit(ref id, ref val))
            {
                return false;
            }

            if (val != 0xFFFFFFFF)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends 0xA7 and returns the single status byte of the reply in status.
        /// </summary>
        public Boolean CustomBootStatusGet(ref UInt32 status)
        {
            byte[] buf = new byte[64];

            buf[0] = 0xA7;

            try
            {
                gHidDevice.HIDDevice_Write(buf);

                if (!WaitAck())
                {
                    return false;
                }
                status = recieve_buf[0];

                return true;
            }
            catch (Exception e)
            {
                LogInterface.Instance.WriteException(e);
                return false;
            }
        }
    }
}
