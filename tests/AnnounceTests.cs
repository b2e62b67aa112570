using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using YSRCallPatient.Class;
using Xunit;

namespace NorlaDor.Tests
{
    /// <summary>
    /// TTSNotifier.PlaySound as the program calls it, under LANG=ko_KR.EUC-KR, with the sound card
    /// (WINMM_OUT) and the audio sessions (AUDIO_SESSIONS) of the stand-ins.
    /// </summary>
    public class AnnounceTests : IDisposable
    {
        static readonly string Base = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// xUnit makes a new instance for every test, so each test gets a fresh folder with its own
        /// WINMM_OUT and sessions file.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        readonly string _out;
        readonly string _sessions;

        public AnnounceTests()
        {
            MonoAppDomain.KeepAppConfig();
            Directory.CreateDirectory(_dir);
            _out = Path.Combine(_dir, "winmm.raw");
            _sessions = Path.Combine(_dir, "sessions.txt");
            Environment.SetEnvironmentVariable("WINMM_OUT", _out);
            Environment.SetEnvironmentVariable("AUDIO_SESSIONS", _sessions);
            // the clips go where YSRTTSPlayer looks: BaseDirectory + "Wave\<name>.WAV"
            Run("bash", "\"" + Path.Combine(Base, "../../../../stubs/voice.sh") + "\" 홍길동", _dir);
            // File.Move does not overwrite, so a clip left by an earlier run is deleted first;
            // File.Delete is silent when the file is absent.
            foreach (string clip in Directory.GetFiles(_dir, "Wave*"))
            {
                File.Delete(Base + Path.GetFileName(clip));
                File.Move(clip, Base + Path.GetFileName(clip));
            }
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("WINMM_OUT", null);
            Environment.SetEnvironmentVariable("AUDIO_SESSIONS", null);
        }

        static void Run(string file, string arguments, string workingDirectory)
        {
            var info = new ProcessStartInfo(file, arguments) { UseShellExecute = false, WorkingDirectory = workingDirectory };
            using (var process = Process.Start(info))
            {
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
            }
        }

        /// <summary>
        /// A WAV of a tone: 16-bit mono PCM at 22050 Hz.
        /// </summary>
        static string Tone(string path, int hz, int milliseconds)
        {
            // Multiplying before dividing keeps whole samples: 400 ms gives 22050 * 400 / 1000 =
            // 8820 samples, or 17640 data bytes; the product overflows int above 97391 ms.
            int samples = 22050 * milliseconds / 1000;
            using (var w = new BinaryWriter(File.Create(path)))
            {
                // The RIFF size is 36 plus the data bytes, which is the 44-byte header less its
                // first 8. The byte rate of 44100 is 22050 samples of 2 bytes each, and the block
                // align is 2.
                w.Write(0x46464952); w.Write(36 + samples * 2); w.Write(0x45564157);
                w.Write(0x20746d66); w.Write(16); w.Write((short)1); w.Write((short)1);
                w.Write(22050); w.Write(44100); w.Write((short)2); w.Write((short)16);
                w.Write(0x61746164); w.Write(samples * 2);
                for (int i = 0; i < samples; i++)
                    w.Write((short)(8000 * Math.Sin(2 * Math.PI * hz * i / 22050)));
            }
            return path;
        }

        /// <summary>
        /// Where the clip's samples begin in what was played, or -1.
        /// </summary>
        static int IndexIn(byte[] played, string wav, int from = 0)
        {
            byte[] data = File.ReadAllBytes(wav);
            // Compares at most the first 2000 data bytes after Tone's 44-byte header, trying every
            // second offset of played. A 300 ms tone has 13230 data bytes, so 2000 of them are
            // compared, and the result is a byte offset into played.
            int length = Math.Min(2000, data.Length - 44);
            for (int i = from; i + length <= played.Length; i += 2)
            {
                int j = 0;
                while (j < length && played[i + j] == data[44 + j]) j++;
                if (j == length) return i;
            }
            return -1;
        }

        static string Clip(string name) => Base + "Wave\\" + name + ".WAV";

        [Fact]
        public void NameIsAnnouncedAfterTheChimeWhileOtherSessionsAreDucked()
        {
            string room = Tone(Clip("1번실"), 660, 400);
            string chime = Tone(Path.Combine(_dir, "chime.wav"), 880, 300);
            int me = Process.GetCurrentProcess().Id;
            // Another process's session starts at 0.9 and this test process's own session at 0.5,
            // so lowering and raising can be told apart.
            File.WriteAllLines(_sessions, new[] { "4242\tMusic\t0.9", me + "\tCaller\t0.5" });
            var seen = new HashSet<string>();
            bool playing = true;
            var watcher = new Thread(() => { while (playing) { try { seen.Add(File.ReadAllText(_sessions)); } catch (IOException) { } Thread.Sleep(20); } });
            watcher.Start();

            new TTSNotifier(1.0f, 0.2f).PlaySound("홍길동", "1번실", chime);
            playing = false;
            watcher.Join();

            byte[] played = File.ReadAllBytes(_out);
            int at = IndexIn(played, chime);
            Assert.Equal(0, at);
            foreach (string clip in new[] { Clip("C8A00B"), Clip("B1E006"), Clip("B5B00F"), room })
            {
                // Each clip is searched from the previous match and must lie strictly after it,
                // which fixes the order: chime, C8A00B, B1E006, B5B00F, then the room.
                int next = IndexIn(played, clip, at);
                Assert.True(next > at, clip);
                at = next;
            }
            // Some snapshot taken during playback must show the other session at otherVolume 0.2
            // and this process at callVolume 1.
            Assert.Contains("4242\tMusic\t0.2\n" + me + "\tCaller\t1\n", seen);
            Assert.Equal(new[] { "4242\tMusic\t0.9", me + "\tCaller\t1" }, File.ReadAllLines(_sessions));
        }

        [Fact]
        public void SessionThatCannotReportItsProcessIsLeftAloneAndTheOthersRestored()
        {
            Tone(Clip("4번실"), 660, 100);
            // the stand-in gives no process ID for a session whose first field is not a number
            File.WriteAllLines(_sessions, new[] { "-\tSystem Sounds\t0.7", "4242\tMusic\t0.9" });

            new TTSNotifier(1.0f, 0.2f).PlaySound("", "4번실", "");

            // Both lines come back unchanged: the session with no process ID keeps 0.7, and Music
            // ends at its 0.9 again.
            Assert.Equal(new[] { "-\tSystem Sounds\t0.7", "4242\tMusic\t0.9" }, File.ReadAllLines(_sessions));
        }

        [Fact]
        public void Mp3ChimeIsDecodedAndPlayed()
        {
            string room = Tone(Clip("2번실"), 660, 300);
            string wav = Tone(Path.Combine(_dir, "chime.wav"), 440, 1000);
            Run("lame", "--quiet \"" + wav + "\" chime.mp3", _dir);

            new TTSNotifier(1.0f, 0.2f).PlaySound("", "2번실", Path.Combine(_dir, "chime.mp3"));

            byte[] played = File.ReadAllBytes(_out);
            int roomAt = IndexIn(played, room);
            // In the tone's format one second is 22050 samples of 2 bytes, 44100 bytes, so 40000
            // asks for nearly the whole decoded second ahead of the room.
            Assert.True(roomAt >= 40000, "one second of decoded chime before the room: " + roomAt);
            Assert.Contains(played, b => b != 0);
        }

        [Fact]
        public void EmptyNamePlaysTheRoomAloneAndLatinLettersArePassedOver()
        {
            string room = Tone(Clip("3번실"), 660, 300);

            new TTSNotifier(1.0f, 0.2f).PlaySound("", "3번실", "");
            Assert.Equal(0, IndexIn(File.ReadAllBytes(_out), room));

            File.Delete(_out);
            // The Latin letters play nothing: clip B5B00F must open the output, and the room must
            // follow it.
            new TTSNotifier(1.0f, 0.2f).PlaySound("Kim동", "3번실", "");
            byte[] played = File.ReadAllBytes(_out);
            Assert.Equal(0, IndexIn(played, Clip("B5B00F")));
            Assert.True(IndexIn(played, room) > 0);
        }

        [Fact]
        public void RoomWithoutClipIsFetchedFromTheSpeechServiceAndKept()
        {
            string room = "7번실";
            File.Delete(Clip(room));

            new TTSNotifier(1.0f, 0.2f).PlaySound("", room, "");

            Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(Clip(room)), 0, 4));
            Assert.Equal(0, IndexIn(File.ReadAllBytes(_out), Clip(room)));

            // the kept clip is played as it is the next time
            Tone(Clip(room), 330, 300);
            File.Delete(_out);
            new TTSNotifier(1.0f, 0.2f).PlaySound("", room, "");
            Assert.Equal(0, IndexIn(File.ReadAllBytes(_out), Clip(room)));
        }
    }
}
