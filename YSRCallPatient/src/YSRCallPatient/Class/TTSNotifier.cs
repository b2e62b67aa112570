using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Media;
using CSCore;
using CSCore.CoreAudioAPI;
using System.Runtime.InteropServices; // DLL support
using System.Data.Odbc;

namespace YSRCallPatient.Class
{
    /// <summary>
    /// 음성안내 Player Class
    /// </summary>
    public class TTSNotifier
    {
        #region Properties
        /// <summary>
        /// 프로세스 리스트
        /// </summary>
        private List<VolumeInfo> _ProcessList;
        /// <summary>
        /// 프로세스 ID(현재 프로세스 ID)
        /// </summary>
        private int MyProcessId { get; set; }
        /// <summary>
        /// 음성안내 중 현재 프로그램에 적용할 볼륨
        /// </summary>
        private Single CallerVolume { get; set; }
        /// <summary>
        /// 음성안내 중 다른 프로그램에 적용할 볼륨
        /// </summary>
        private Single OtherVolume { get; set; }

        #endregion

        #region Constructor
        /// <summary>
        /// 음성안내 Player 생성자
        /// </summary>
        /// <param name="callVolume"></param>
        /// <param name="otherVolume"></param>
        public TTSNotifier(Single callVolume, Single otherVolume)
        {
            // The current process ID is taken once so the ducking pass can tell this program's own
            // audio session apart from every other session.
            MyProcessId = Process.GetCurrentProcess().Id;
            _ProcessList = new List<VolumeInfo>();
            CallerVolume = callVolume;
            OtherVolume = otherVolume;
        }
        #endregion

        #region Public Methods
        /// <summary>
        ///  이름과 호실에 대한 음성 정보 Play
        /// </summary>
        /// <param name="Name">이름</param>
        /// <param name="Room">호실 1번실</param>
        public void PlaySound(string Name, string Room, string NotiWave)
        {
            try
            {   // 음성안내 중에는 다른 프로그램의 볼륨을 조정
                // Other sessions are ducked before playback starts; their previous volumes are
                // recorded in _ProcessList for the restore pass.
                MuteAnotherProcess();

                try
                {
                    YSRTTSPlayer ttsPlayer = new YSRTTSPlayer();
                    ttsPlayer.PlaySound(Name, Room, NotiWave);
                }
                finally
                {   // 음성안내 후 에는 볼륨을 원상 복귀
                    // Restore runs in finally so other programs get their volume back even when
                    // playback throws.
                    RestoreAnotherProcess();
                }
            }
            catch (Exception)
            {
                // If playback throws, restore has already run from the inner finally; this second
                // call finds those volumes given back and changes nothing more.
                RestoreAnotherProcess();
                throw;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// 다른 프로세스의 볼륨 조정
        /// </summary>
        private void MuteAnotherProcess()
        {
            // Only the current announcement's volumes are kept; an entry from an earlier call
            // would restore a stale level.
            _ProcessList.Clear();

            using (var sessionManager = GetDefaultAudioSessionManager2(DataFlow.Render))
            {
                using (var sessionEnumerator = sessionManager.GetSessionEnumerator())
                {
                    foreach (var session in sessionEnumerator)
                    {
                        int pid = 0;
                        String displayName = "";

                        try
                        {
                            // Sessions that cannot report AudioSessionControl2 are skipped and
                            // left untouched, so they are never ducked or restored.
                            using (var sessionControl = session.QueryInterface<AudioSessionControl2>())
                            {
                                pid = sessionControl.ProcessID;
                                displayName = sessionControl.DisplayName;
                            }
                        }
                        catch
                        {
                            continue;
                        }

                        using (var simpleVolume = session.QueryInterface<SimpleAudioVolume>())
                        {
                            // Sessions whose display name contains "AudioSrv" are left alone and
                            // never recorded in _ProcessList.
                            if (displayName.Contains("AudioSrv")) continue;

                            if (pid != MyProcessId)
                            {
                                // The original volume is saved before it is overwritten; restore
                                // depends on this order.
                                _ProcessList.Add(new VolumeInfo(pid, simpleVolume.MasterVolume));
                                simpleVolume.MasterVolume = OtherVolume;
                            }
                            else
                            {
                                // This program's own session is set to CallerVolume and is not
                                // recorded, so restore sets CallerVolume again rather than a saved
                                // value.
                                simpleVolume.MasterVolume = CallerVolume;
                            }

                        }
                    }
                }
            }
        }
        /// <summary>
        /// 다른 프로세스의 볼륨 원상 복귀
        /// </summary>
        private void RestoreAnotherProcess()
        {
            using (var sessionManager = GetDefaultAudioSessionManager2(DataFlow.Render))
            {
                using (var sessionEnumerator = sessionManager.GetSessionEnumerator())
                {
                    foreach (var session in sessionEnumerator)
                    {
                        int pid = 0;
                        String displayName = "";

                        try
                        {
                            // Sessions that cannot report AudioSessionControl2 were never ducked.
                            using (var sessionControl = session.QueryInterface<AudioSessionControl2>())
                            {
                                pid = sessionControl.ProcessID;
                                displayName = sessionControl.DisplayName;
                            }
                        }
                        catch
                        {
                            continue;
                        }

                        // Only sessions recorded during ducking are changed; sessions opened
                        // mid-announcement keep whatever volume they have.
                        IEnumerable<VolumeInfo> vi = _ProcessList.Where(x => x.ProcessId == pid);

                        if (vi.Count() >= 1)
                        {
                            if (displayName.Contains("AudioSrv")) continue;

                            using (var simpleVolume = session.QueryInterface<SimpleAudioVolume>())
                            {
                                if (pid != MyProcessId)
                                {
                                    // If one process has several sessions, each takes back the next
                                    // volume saved for that process ID, in the order they were ducked.
                                    VolumeInfo saved = vi.First();
                                    _ProcessList.Remove(saved);
                                    simpleVolume.MasterVolume = saved.Volume;
                                }
                                else
                                {
                                    simpleVolume.MasterVolume = CallerVolume;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sessions are read from the default multimedia render device, so audio on other devices
        /// is not ducked.
        /// </summary>
        private AudioSessionManager2 GetDefaultAudioSessionManager2(DataFlow dataFlow)
        {
            using (var enumerator = new MMDeviceEnumerator())
            {
                using (var device = enumerator.GetDefaultAudioEndpoint(dataFlow, Role.Multimedia))
                {
                    return AudioSessionManager2.FromMMDevice(device);
                }
            }
        }

        #endregion
    }
}
