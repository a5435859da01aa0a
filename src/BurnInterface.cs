/*
 * Runs programming jobs for the UI. GetDownloadeWorkStatus picks the job type and clears the
 * stored files, and GetFile then stores each file with its CRC. Download, the worker-thread entry,
 * copies those files and takes a lock so that jobs run one at a time. It then dispatches on the
 * type. Flash jobs erase, page-write and CRC-check each file on the programmer through CMSISDAP,
 * while the DAP job halts the target chip, loads a driver and code into its RAM, checks both by
 * read-back CRC and starts the driver. Progress is reported as a share of all job bytes, and a
 * cancel ends the job through a private exception.
 */
using System;
using System.Collections.Generic;

namespace JS_Visual_Programmer
{
    /// <summary>
    /// 工作类型：在线下载(DAP)、离线下载(Custom)、固件升级(BOOT)、读取固件版本(Version)
    /// </summary>
    public enum TYPE_DOWNLOADE
    {
        DAP,
        Custom,
        BOOT,
        Version
    }

    /// <summary>
    /// 下载文件索引；FLASH_FILE_NVR 到 FLASH_FILE_TABLE 须连续且按此顺序（MainForm.StructureTable 以此计算表槽位）
    /// </summary>
    public enum TYPE_DOWNLOADE_FILE_INDEX
    {
        FLASH_FILE_CMD,
        FLASH_FILE_NVR,
        FLASH_FILE_DRIVER,
        FLASH_FILE_SHORT,
        FLASH_FILE_CODE,
        FLASH_FILE_TABLE,
        DAP_FILE_DRIVER,
        DAP_FILE_CODE,
        BOOT_FILE_DRIVER,
    }

    /// <summary>
    /// 下载线程状态：取消时置位，线程在写下一页前查询
    /// </summary>
    public class ThreadStatusChecker
    {
        /// <summary>
        /// Set by the cancelling thread and read by the download thread, so volatile keeps the
        /// reader from seeing a stale value; nothing clears it, which is why Download makes a new
        /// checker for every job.
        /// </summary>
        private volatile bool tout;

        public void SetToutStatus()
        {
            tout = true;
        }

        public bool IsTout()
        {
            return tout;
        }
    }

    /// <summary>
    /// 烧录操作接口：保存 MainForm 准备好的文件，在下载线程中经 CMSISDAP 写入烧录器或目标芯片
    /// </summary>
    public class BurnInterface
    {
        /// <summary>
        /// Any of these callbacks may be null; TextPrint, CoursePrint, SwitchWorkStatus and
        /// ReadVersion each check before calling.
        /// </summary>
        public MainForm.CallTextPrint UITextPrint;
        public MainForm.CallCoursePrint UICoursePrint;
        public MainForm.CallButtonText UIButtonDownload;
        public MainForm.CallVersionPrint UIVersionPrint;
        public ThreadStatusChecker threadStatusChecker = new ThreadStatusChecker();

        /// <summary>
        /// Fixed programmer-flash addresses for the Cmd and Table files; the other flash files take
        /// their addresses from the Table data.
        /// </summary>
        private const int FLASH_CMD_ADDR = 0x0000;
        private const int FLASH_TABLE_ADDR = 0x1000;
        private const int SECTOR_SIZE = 4096;
        private const int PAGE_SIZE = 256;
        private const uint DAP_RAM_ADDR = 0x20000000;
        private const uint DAP_IDCODE = 0x0BB11477;

        /// <summary>
        /// Indexed by (int)TYPE_DOWNLOADE_FILE_INDEX for error messages, so its nine entries must
        /// follow the enum order; for example, DAP_FILE_DRIVER (6) gives "Driver".
        /// </summary>
        private static readonly string[] file_name = { "Cmd", "Nvr", "Driver", "Short", "Code", "Table", "Driver", "Code", "固件" };

        private readonly CMSISDAP dap = new CMSISDAP();
        private TYPE_DOWNLOADE work_type;
        /// <summary>
        /// Keyed by file index, so a second GetFile for the same index replaces the first; the
        /// sorted order also fixes the order in which CustomDownload writes.
        /// </summary>
        private readonly SortedDictionary<TYPE_DOWNLOADE_FILE_INDEX, KeyValuePair<uint, byte[]>> files = new SortedDictionary<TYPE_DOWNLOADE_FILE_INDEX, KeyValuePair<uint, byte[]>>();
        // The running job's own copies: a click on 下载 clears the files above before it cancels.
        private readonly Object download_lock = new object();
        private SortedDictionary<TYPE_DOWNLOADE_FILE_INDEX, KeyValuePair<uint, byte[]>> job_files;
        private ThreadStatusChecker job_checker;
        /// <summary>
        /// total_len is the byte sum of all job files and done_len the bytes sent so far; Progress
        /// turns the two into a percentage.
        /// </summary>
        private long total_len;
        private long done_len;

        public List<HIDDevice.interfaceDetails> Scan()
        {
            return dap.ScanDevice();
        }

        public bool Connect(string devicePath)
        {
            return dap.OpenDevice(devicePath);
        }

        /// <summary>
        /// 开始一个新的工作，清除上次的文件
        /// </summary>
        public void GetDownloadeWorkStatus(TYPE_DOWNLOADE type)
        {
            work_type = type;
            // Files from an earlier job never carry over, so the GetFile calls must come after
            // this one.
            files.Clear();
        }

        /// <summary>
        /// 保存一个待下载文件及其CRC
        /// </summary>
        public bool GetFile(TYPE_DOWNLOADE_FILE_INDEX index, uint crc, byte[] data)
        {
            files[index] = new KeyValuePair<uint, byte[]>(crc, data);
            return true;
        }

        /// <summary>
        /// 工作状态切换：false 时界面回到空闲状态
        /// </summary>
        public void SwitchWorkStatus(bool IsDownload)
        {
            if (UIButtonDownload != null)
            {
                UIButtonDownload(IsDownload);
            }
        }

        /// <summary>
        /// 下载线程入口
        /// </summary>
        public void Download()
        {
            // The new checker goes into the public field, and the job keeps its own reference, so
            // a SetToutStatus on the field reaches this job until the next Download replaces it.
            ThreadStatusChecker checker = threadStatusChecker = new ThreadStatusChecker();
            TYPE_DOWNLOADE type = work_type;
            // Copied before waiting on the lock, so a job queued behind one still finishing runs
            // with the files it was started with.
            SortedDictionary<TYPE_DOWNLOADE_FILE_INDEX, KeyValuePair<uint, byte[]>> job = new SortedDictionary<TYPE_DOWNLOADE_FILE_INDEX, KeyValuePair<uint, byte[]>>(files);
            // A cancelled job stops before its next page; the next one waits for that.
            lock (download_lock)
            {
                job_files = job;
                job_checker = checker;
                total_len = 0;
                done_len = 0;
                foreach (KeyValuePair<uint, byte[]> file in job.Values)
                {
                    total_len += file.Value.Length;
                }
                CoursePrint(0);
                try
                {
                    bool ok;
                    switch (type)
                    {
                        case TYPE_DOWNLOADE.Custom: ok = CustomDownload(); break;
                        case TYPE_DOWNLOADE.BOOT: ok = BootDownload(); break;
                        case TYPE_DOWNLOADE.DAP: ok = DapDownload(); break;
                        default: ok = ReadVersion(); break;
                    }
                    // A Version job reports through UIVersionPrint, so only writing jobs print
                    // success and show 100%; on failure the helper has already printed the cause.
                    if (ok && type != TYPE_DOWNLOADE.Version)
                    {
                        CoursePrint(100);
                        TextPrint(type == TYPE_DOWNLOADE.BOOT ? "固件升级成功！\r\n" : "下载成功！\r\n");
                    }
                }
                catch (Cancelled)
                {
                    TextPrint("下载已取消！\r\n");
                }
                SwitchWorkStatus(false);
            }
        }

        /// <summary>
        /// Reads the programmer's firmware version and shows it as eight hex digits; for example,
        /// 0x1A2B shows as "00001A2B".
        /// </summary>
        private bool ReadVersion()
        {
            UInt32 id = 0, version = 0;
            if (!dap.FlashInit(ref id, ref version))
            {
                TextPrint("读取固件版本失败！\r\n");
                return false;
            }
            if (UIVersionPrint != null)
            {
                UIVersionPrint(version.ToString("X8"));
            }
            return true;
        }

        private bool CustomDownload()
        {
            UInt32 id = 0, version = 0;
            if (!dap.FlashInit(ref id, ref version))
            {
                TextPrint("烧录器初始化失败！\r\n");
                return false;
            }
            KeyValuePair<uint, byte[]> table;
            // With no Table file, table stays at its default; only the computed-address case reads
            // it.
            job_files.TryGetValue(TYPE_DOWNLOADE_FILE_INDEX.FLASH_FILE_TABLE, out table);
            // Files go in enum order: Cmd, NVR, driver, short and code, then Table last.
            foreach (KeyValuePair<TYPE_DOWNLOADE_FILE_INDEX, KeyValuePair<uint, byte[]>> file in job_files)
            {
                int addr;
                // For FLASH_FILE_CODE (4), the slot offset is (4 - 1) * 4 = 12, so its address is
                // the 32-bit value in table bytes 12 to 15 as BitConverter reads it; NVR uses
                // bytes 0 to 3.
                switch (file.Key)
                {
                    case TYPE_DOWNLOADE_FILE_INDEX.FLASH_FILE_CMD: addr = FLASH_CMD_ADDR; break;
                    case TYPE_DOWNLOADE_FILE_INDEX.FLASH_FILE_TABLE: addr = FLASH_TABLE_ADDR; break;
                    // NVR, driver, short and code start at the offsets in the table's four slots.
                    default: addr = BitConverter.ToInt32(table.Value, ((int)file.Key - (int)TYPE_DOWNLOADE_FILE_INDEX.FLASH_FILE_NVR) * 4); break;
                }
                if (!WriteFlash(file.Key, addr))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Puts the programmer in boot mode, writes the firmware file at address 0 through the same
        /// erase, page and CRC path, then starts it; a failed step skips the rest.
        /// </summary>
        private bool BootDownload()
        {
            if (!dap.BootPermissionGet())
            {
                TextPrint("烧录器进入Boot模式失败！\r\n");
                return false;
            }
            if (!WriteFlash(TYPE_DOWNLOADE_FILE_INDEX.BOOT_FILE_DRIVER, 0))
            {
                return false;
            }
            if (!dap.FlashUpdate(0))
            {
                TextPrint("启动新固件失败！\r\n");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 擦除文件所占的4K扇区，按256字节页写入，再比较烧录器计算的CRC
        /// </summary>
        private bool WriteFlash(TYPE_DOWNLOADE_FILE_INDEX index, int addr)
        {
            string name = file_name[(int)index];
            uint crc = job_files[index].Key;
            byte[] data = job_files[index].Value;
            // The erase count is one byte, so a large file is erased in pieces of at most 255 sectors.
            int sectors = (data.Length + SECTOR_SIZE - 1) / SECTOR_SIZE;
            // For a 1,100,000-byte file, sectors is 269: the first erase covers 255 sectors from
            // addr, and the second covers 14 from addr + 255 * 4096.
            for (int sector = 0; sector < sectors; sector += 255)
            {
                int count = Math.Min(255, sectors - sector);
                if (!dap.FlashChipErase(addr + sector * SECTOR_SIZE, (byte)count))
                {
                    TextPrint("擦除" + name + "失败！\r\n");
                    return false;
                }
            }
            // A 5000-byte file goes as 19 full pages and a last page of 136 bytes. Cancel is
            // checked before each page only, so a cancelled job leaves the erased area partly
            // written.
            for (int offset = 0; offset < data.Length; offset += PAGE_SIZE)
            {
                CheckCancel();
                byte[] page = new byte[Math.Min(PAGE_SIZE, data.Length - offset)];
                Array.Copy(data, offset, page, 0, page.Length);
                if (!dap.FlashWritePage(page.Length, (UInt32)(addr + offset), page))
                {
                    TextPrint("写入" + name + "失败！\r\n");
                    return false;
                }
                Progress(page.Length);
            }
            UInt32 value = 0;
            // An empty file has no erase, no writes and no CRC check, and counts as written.
            if (data.Length > 0 && (!dap.FlashCrcVerify(addr, data.Length, ref value) || value != crc))
            {
                TextPrint("校验" + name + "失败！\r\n");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Connects to the target over SWD and halts its core. The driver then goes to the start of
        /// RAM and the code right after it, and Func starts the driver only once both have passed
        /// their read-back CRC.
        /// </summary>
        private bool DapDownload()
        {
            UInt32 id = 0, id0 = 0;
            if (!dap.CMSISDapInit(ref id, ref id0))
            {
                // Shows the IDCODE read when it differs from the expected one, and a plain
                // connection failure otherwise.
                TextPrint(id != DAP_IDCODE ? "芯片IDCODE错误：0x" + id.ToString("X8") + "\r\n" : "连接芯片失败！\r\n");
                return false;
            }
            if (!dap.HaltCore())
            {
                TextPrint("芯片暂停失败！\r\n");
                return false;
            }
            // The code follows the driver in RAM, 4-byte aligned.
            uint driver_len = (uint)job_files[TYPE_DOWNLOADE_FILE_INDEX.DAP_FILE_DRIVER].Value.Length;
            // A 1001-byte driver rounds up to 1004, putting the code at 0x200003EC; a 1000-byte
            // driver puts it at 0x200003E8.
            uint code_addr = DAP_RAM_ADDR + ((driver_len + 3) & ~3u);
            if (!WriteRam(TYPE_DOWNLOADE_FILE_INDEX.DAP_FILE_DRIVER, DAP_RAM_ADDR) ||
                !WriteRam(TYPE_DOWNLOADE_FILE_INDEX.DAP_FILE_CODE, code_addr))
            {
                return false;
            }
            if (!dap.Func(DAP_RAM_ADDR, code_addr, (uint)job_files[TYPE_DOWNLOADE_FILE_INDEX.DAP_FILE_CODE].Value.Length, 0))
            {
                TextPrint("启动Driver失败！\r\n");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 按1K块写入目标RAM，再读回比较CRC
        /// </summary>
        private bool WriteRam(TYPE_DOWNLOADE_FILE_INDEX index, uint addr)
        {
            string name = file_name[(int)index];
            byte[] data = job_files[index].Value;
            // A 2500-byte file goes as blocks of 1024, 1024 and 452 bytes, with a cancel check
            // before each block.
            for (int offset = 0; offset < data.Length; offset += 0x400)
            {
                CheckCancel();
                byte[] block = new byte[Math.Min(0x400, data.Length - offset)];
                Array.Copy(data, offset, block, 0, block.Length);
                if (!dap.MemWrite(block.Length, (UInt32)(addr + offset), block))
                {
                    TextPrint("写入" + name + "失败！\r\n");
                    return false;
                }
                Progress(block.Length);
            }
            byte[] back = new byte[data.Length];
            // The whole file is read back in one MemRead, and its CRC32 is compared with the
            // stored CRC only when the read succeeded.
            if (!dap.MemRead(back.Length, addr, back) || MainForm.emain.CRC32(back, 0, (uint)back.Length) != job_files[index].Key)
            {
                TextPrint("校验" + name + "失败！\r\n");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Thrown only by CheckCancel and caught only in Download, so a cancel unwinds through
        /// WriteFlash or WriteRam without each caller checking for it.
        /// </summary>
        private class Cancelled : Exception
        {
        }

        private void CheckCancel()
        {
            if (job_checker.IsTout())
            {
                throw new Cancelled();
            }
        }

        private void Progress(int length)
        {
            // done_len * 100 stays a long to avoid overflow; for example, 256 of 10000 bytes gives
            // 2%. Progress runs only after bytes of a job file were sent, so total_len is then
            // above zero.
            done_len += length;
            CoursePrint((int)(done_len * 100 / total_len));
        }

        private void TextPrint(string str)
        {
            if (UITextPrint != null)
            {
                UITextPrint(str);
            }
        }

        private void CoursePrint(int value)
        {
            if (UICoursePrint != null)
            {
                UICoursePrint(value);
            }
        }
    }
}
