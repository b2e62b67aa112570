using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Text;
using YSRCallPatient.Class;
using System.Media;
using System.Threading;
using NAudio.Wave;

namespace YSRCallPatient.Class
{
    /// <summary>
    /// YSR 호출 프로그램에서 사용하는 음성 정보 Player 
    /// </summary>
    class YSRTTSPlayer
    {
        /// <summary>
        /// 이름과 호실에 대한 음성 정보 Play
        /// </summary>
        /// <param name="Name">이름의 음성 정보</param>
        /// <param name="Room">호실 음성 정보</param>
        public void PlaySound(string Name, string Room, string NotiWave)
        {
            // Play order: optional chime, then name syllables, then room clip; the chime is
            // inserted at index 0 afterwards.
            List<string> playList = new List<string>();
            string strRoomPath = "";

            // 이름 하나씩 읽기 위하여 글자 Substring 처리
            #region 이름 인지
            if (Name != "")
            {
                string strHan = "";

                for (int i = 0; i < Name.Length; i++)
                {
                    try
                    {
                        // 영문은 제외하고 완성형 한글만 음성 안내
                        if (System.Text.RegularExpressions.Regex.Matches(Name.Substring(i, 1), "[a-zA-Z]").Count == 0)
                        {
                            // Encoding.Default is the system ANSI code page; only characters that
                            // encode to exactly two bytes can map to a syllable clip, so
                            // single-byte characters are dropped.
                            byte[] bytes = Encoding.Default.GetBytes(Name.Substring(i, 1));
                            if (bytes.Length == 2)
                            {
                                if (IsWanSung(bytes[0], bytes[1]))
                                {
                                    // Each syllable clip is named from its two-byte code, e.g.
                                    // bytes B0 A1 give "B0A" + "00" + "1" = "B0A001.WAV".
                                    strHan = GetWavFileName(Name[i].ToString());
                                    if (strHan != "")
                                        playList.Add(AppDomain.CurrentDomain.BaseDirectory + @"Wave\" + strHan + ".WAV");  // 글자 음성 파일
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            #endregion
            #region 호실 인지
            // The room clip is named after the Room text itself, e.g. "1번실" gives Wave\1번실.WAV.
            strRoomPath = AppDomain.CurrentDomain.BaseDirectory + @"Wave\" + Room + ".WAV";
            // A missing room clip is requested from the speech service once and cached under Wave
            // for later calls.
            if (!File.Exists(strRoomPath)) CreateTTSFile(Room);
            // The room path is added even when the download failed; PlayWav skips files that do
            // not exist.
            playList.Add(strRoomPath);
            #endregion
            #region 알림음 추가
            if (NotiWave != "")
                playList.Insert(0, NotiWave);
            #endregion
            #region 음성 안내(wav/mp3 확장자 구분)
            foreach (string fileName in playList)
            {
                FileInfo fi = new FileInfo(fileName);
                // Any extension other than .WAV, including the chime, is decoded as MP3.
                if (fi.Extension.ToUpper() == ".WAV")
                    PlayWav(fileName);
                else
                    PlayMP3(fileName);
            }
            #endregion
        }
        /// <summary>
        /// MP3 음성 파일 재생
        /// </summary>
        /// <param name="uri">음성 파일 위치 - 확장자 MP3</param>
        private void PlayMP3(string uri)
        {
            if (File.Exists(uri))
            {
                using (var fileStream = File.OpenRead(uri))
                using (var waveStream = new Mp3FileReader(fileStream))
                using (var convertedStream = WaveFormatConversionStream.CreatePcmStream(waveStream))
                using (var reductionStream = new BlockAlignReductionStream(convertedStream))
                using (var waveOut = new WaveOut(WaveCallbackInfo.FunctionCallback()))
                {
                    waveOut.Init(reductionStream);
                    waveOut.Play();
                    // Playback is polled so clips play one after another and the method blocks
                    // until the whole announcement ends.
                    while (waveOut.PlaybackState == PlaybackState.Playing)
                    {
                        Thread.Sleep(10);
                    }
                }
            }
        }
        /// <summary>
        /// WAV 음성 파일 재생
        /// </summary>
        /// <param name="uri">음성 파일 위치 확장자 WAV</param>
        private void PlayWav(string uri)
        {
            if (File.Exists(uri))
            {
                using (var fileStream = File.OpenRead(uri))
                using (var waveStream = new WaveFileReader(fileStream))
                using (var convertedStream = WaveFormatConversionStream.CreatePcmStream(waveStream))
                using (var reductionStream = new BlockAlignReductionStream(convertedStream))
                using (var waveOut = new WaveOut(WaveCallbackInfo.FunctionCallback()))
                {
                    waveOut.Init(reductionStream);
                    waveOut.Play();
                    while (waveOut.PlaybackState == PlaybackState.Playing)
                    {
                        Thread.Sleep(10);
                    }
                }
            }
        }
        /// <summary>
        /// 음성 파일 생성 호실
        /// </summary>
        /// <param name="Comment">음성 안내 WAV 파일 생성</param>
        private void CreateTTSFile(string Comment)
        {
            // The target path must match the one built in PlaySound, or the cached clip will never
            // be found.
            string filename = AppDomain.CurrentDomain.BaseDirectory + @"Wave\" + Comment + ".WAV";
            try
            {
                TTSServices ttsService = new TTSServices();
                // Any service or file error is swallowed, so a failed download only makes the room
                // clip silent.
                byte[] speech = ttsService.DownloadSpeechStream("", Comment);
                if (speech != null)
                {
                    // OpenOrCreate does not truncate; a file reached here does not exist, since
                    // PlaySound checks first.
                    FileStream fileStream = new FileStream(filename, FileMode.OpenOrCreate);
                    fileStream.Write(speech, 0, speech.Length);
                    fileStream.Close();
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 완성형 한글 여부 확인
        /// </summary>
        /// <param name="C0"></param>
        /// <param name="C1"></param>
        /// <returns></returns>
        private Boolean IsWanSung(byte C0, byte C1)
        {
            bool bRet = false;

            try
            {
                // A lead byte must be in A1..FE; the trail byte is accepted when it is at most
                // 0x30 or at least 0x80.
                if (C0 > 0xa0 && C0 < 0xFF)
                {
                    if (C1 <= 0x30 || C1 >= 0x80)
                    {
                        bRet = true;
                    }
                }
            }
            catch
            {
                return false;
            }

            return bRet;
        }
        /// <summary>
        /// 음성 파일 이름 생성
        /// </summary>
        /// <param name="Hangul"></param>
        /// <returns></returns>
        private string GetWavFileName(string Hangul)
        {
            string WavFileName = string.Empty;

            byte[] bytes = Encoding.Default.GetBytes(Hangul);

            int nibble = 0;

            try
            {
                for (int i = 0; i < bytes.Length; i++)
                {
                    // Each byte is written as two uppercase hex digits, high nibble first.
                    nibble = (bytes[i] & 0xf0) >> 4;

                    if (nibble < 10)
                        WavFileName += Convert.ToChar(nibble + '0');
                    else
                        WavFileName += Convert.ToChar(nibble - 10 + 'A');

                    nibble = bytes[i] & 0x0f;
                    if (nibble < 10)
                        WavFileName += Convert.ToChar(nibble + '0');
                    else
                        WavFileName += Convert.ToChar(nibble - 10 + 'A');
                }
                // Keeps the first three hex digits, inserts "00", then the fourth digit; fewer
                // than four digits throws and returns "".
                WavFileName = WavFileName.Substring(0, 3) + "00" + WavFileName.Substring(3, 1);
            }
            catch
            {
                return "";
            }
            return WavFileName;
        }


    }
}
