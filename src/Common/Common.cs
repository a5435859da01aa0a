using System.Threading;

namespace JS_Visual_Programmer.Common
{
    public static class Common
    {
        /// <summary>
        /// USB vendor and product ids of the programmer, as they appear in its HID device path.
        /// </summary>
        public const ushort BURNER_VID = 0x0D28;
        public const ushort BURNER_PID = 0x0204;

        /// <summary>
        /// 判断设备路径是否为烧录器（按VID/PID）
        /// </summary>
        public static bool IsExistBurnerDevice(string devicePath)
        {
            string path = devicePath.ToLower();
            return path.Contains(string.Format("vid_{0:x4}", BURNER_VID)) && path.Contains(string.Format("pid_{0:x4}", BURNER_PID));
        }

        /// <summary>
        /// 延时（毫秒）
        /// </summary>
        public static void DelayMS(int ms)
        {
            Thread.Sleep(ms);
        }
    }
}
