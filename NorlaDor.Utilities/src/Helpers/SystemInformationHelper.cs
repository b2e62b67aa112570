/*
 * Reports local machine details as display strings. It reads the OS version and user name from
 * Environment, drive sizes from DriveInfo, and processor and memory details from WMI classes
 * through GetDeviceInfo. Byte counts are scaled by CalculateSize.
 */
using System;
using System.IO;
using System.Text;
using NorlaDor.Utilities.Enums;
using System.Management;
using System.Collections.Generic;

namespace NorlaDor.Utilities.Helpers
{
    public static class SystemInformationHelper
    {
        public static string GetOSVersion()
            => StringHelper.ConcatWith(Environment.OSVersion.VersionString,
                Environment.Is64BitOperatingSystem ? "(x64)" : "(x86)");

        public static string GetLoginUserName()
            => Environment.UserName;

        public static List<string> GetDriveInfos()
        {
            List<string> driveInfo = new List<string>();

            DriveInfo[] drives = DriveInfo.GetDrives();

            // Produces one formatted line per ready drive returned by DriveInfo.GetDrives, in the
            // order the system lists them. An empty optical or card reader drive has no size.
            drives.ForEach(info =>
            {
                if (!info.IsReady) return;
                driveInfo.Add(string.Format("{0}드라이브(이름: {1}) - 총 크기: {2}GB, 남은크기: {3}GB", info.Name,
                    info.VolumeLabel, CalculateSize(info.TotalSize, SizeType.GByte),
                    CalculateSize(info.AvailableFreeSpace, SizeType.GByte)));
            });

            return driveInfo;
        }

        public static string GetProcessorInfo()
        {
            StringBuilder sb = new StringBuilder(string.Empty);
            using (ManagementObjectCollection moc = GetDeviceInfo("Win32_Processor"))
            {
                foreach(var item in moc)
                {
                    // Entries are appended with no separator, so a machine with two processor
                    // instances gets both "CPU: ..." texts run together.
                    sb.Append($"CPU: {item.Properties["Name"].Value}");
                }
            }
            return sb.ToString();
        }

        public static string GetMemorySize()
        {
            StringBuilder sb = new StringBuilder(string.Empty);
            using (ManagementObjectCollection moc = GetDeviceInfo("Win32_ComputerSystem"))
            {
                foreach(var item in moc)
                {
                    // TotalPhysicalMemory is in bytes: 17179869184 becomes 16384MB.
                    sb.Append("Memory: " + CalculateSize(Convert.ToDouble(item.Properties["TotalPhysicalMemory"].Value), SizeType.MByte).ToString() + "MB" );
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns every instance of the named WMI class. Callers dispose the collection with
        /// using.
        /// </summary>
        private static ManagementObjectCollection GetDeviceInfo(string info)
        {
            using (ManagementClass mc = new ManagementClass(info))
            {
                return mc.GetInstances();
            }
        }

        /// <summary>
        /// Divides by the power of 1024 that matches type and rounds to a whole number with
        /// Math.Round's default to-even rounding. For example, 500107862016 bytes as GByte gives
        /// 465.76, shown as 466. Any other SizeType value is only rounded.
        /// </summary>
        public static double CalculateSize(double memorySize, SizeType type)
        {
            switch (type)
            {
                case SizeType.GByte:
                    memorySize /= 1024.0 * 1024.0 * 1024.0;
                    break;
                case SizeType.MByte:
                    memorySize /= 1024.0 * 1024.0;
                    break;
                case SizeType.KByte:
                    memorySize /= 1024.0;
                    break;
            }

            return Math.Round(memorySize);
        }

    }
}
