/*
 * Calls the speech service's download both synchronously and through its event-based async form,
 * and checks that each answer starts with a WAV header.
 */
using System.Text;
using System.Threading;
using Xunit;

namespace NorlaDor.Tests
{
    /// <summary>
    /// The wsdl-made client against the speech service (stubs/TTSServer, started by test.sh).
    /// </summary>
    public class SpeechServiceTests
    {
        public SpeechServiceTests()
        {
            // xUnit builds a new instance for every test, so this runs before each one.
            MonoAppDomain.KeepAppConfig();
        }

        [Fact]
        public void DownloadSpeechStreamAnswersAWav()
        {
            byte[] wav = new TTSServices().DownloadSpeechStream("", "1번실");

            // A WAV file opens with the four ASCII bytes RIFF.
            Assert.Equal("RIFF", Encoding.ASCII.GetString(wav, 0, 4));
        }

        [Fact]
        public void DownloadSpeechStreamAsyncRaisesCompletedWithAWav()
        {
            var done = new ManualResetEventSlim();
            DownloadSpeechStreamCompletedEventArgs result = null;
            var service = new TTSServices();
            service.DownloadSpeechStreamCompleted += (sender, e) => { result = e; done.Set(); };

            service.DownloadSpeechStreamAsync("", "2번실");

            // Waits at most ten seconds for the completed handler, and result is read only after
            // that wait succeeds.
            Assert.True(done.Wait(10000));
            Assert.Null(result.Error);
            Assert.Equal("RIFF", Encoding.ASCII.GetString(result.Result, 0, 4));
        }
    }
}
