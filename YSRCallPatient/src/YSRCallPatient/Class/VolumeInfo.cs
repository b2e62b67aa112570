using System;

namespace YSRCallPatient.Class
{
    /// <summary>
    /// 음성안내 전 프로세스의 볼륨 정보
    /// </summary>
    public class VolumeInfo
    {
        /// <summary>
        /// 프로세스 ID
        /// </summary>
        public int ProcessId { get; private set; }
        /// <summary>
        /// 음성안내 전 볼륨
        /// </summary>
        public Single Volume { get; private set; }

        public VolumeInfo(int processId, Single volume)
        {
            ProcessId = processId;
            Volume = volume;
        }
    }
}
