using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Ionic.Zip;
using Newtonsoft.Json;
using NorlaDor.Media.Receiver;
using NorlaDor.Media.Receiver.JSONClass;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NorlaDor.Tests
{
    public class ReceiverTests
    {
        public ReceiverTests()
        {
            MonoAppDomain.KeepAppConfig();
        }

        /// <summary>
        /// A call as the README sends it: a zip of one UTF-8 JSON entry.
        /// </summary>
        internal static byte[] Zip(string text)
        {
            using (var zip = new ZipFile())
            using (var ms = new MemoryStream())
            {
                zip.AddEntry("123.txt", Encoding.UTF8.GetBytes(text));
                zip.Save(ms);
                return ms.ToArray();
            }
        }

        internal static void Send(byte[] bytes)
        {
            // Retries a refused connection every 100 ms while i < 50, about 5 seconds in all; the
            // 51st SocketException is not caught and fails the test.
            for (int i = 0; ; i++)
            {
                try
                {
                    using (var client = new TcpClient("127.0.0.1", 15211))
                        client.GetStream().Write(bytes, 0, bytes.Length);
                    return;
                }
                catch (SocketException) when (i < 50)
                {
                    Thread.Sleep(100);   // the listener starts on its own thread
                }
            }
        }

        [Fact]
        public void CallReachesOnReceiveMessageAndRecvLog()
        {
            string call = "{\"CallPatient\":{\"PName\":\"홍길동\",\"CallPCName\":\"1번실\"}}";
            var received = new BlockingCollection<string>();
            var receiver = new UDPReceiver();
            receiver.OnReceiveMessage += received.Add;
            receiver.Start();
            try
            {
                // The real call sent next must still arrive, showing that the bad payload has not
                // stopped the listener.
                Send(new byte[] { 1, 2, 3 });   // not a zip: logged and passed over
                Send(Zip(call));
                // Waits up to 5 seconds for the handler to be called.
                Assert.True(received.TryTake(out string message, 5000));
                Assert.Equal(call, message);
                Assert.Equal("홍길동", JsonConvert.DeserializeObject<ReceiveJSON>(message).CallPatient.PName);

                string log = Application.StartupPath + "\\RecvLog\\" + DateTime.Now.ToString("yyyy-MM-dd") + "_RecvLog.txt";
                // The log is named by day under RecvLog; polls for up to 5 seconds until its text
                // ends with a tab, the call and a newline.
                for (int i = 0; i < 50 && !(File.Exists(log) && File.ReadAllText(log).EndsWith("\t" + call + Environment.NewLine)); i++)
                    Thread.Sleep(100);   // written by the listener's thread
                Assert.EndsWith("\t" + call, File.ReadAllLines(log).Last());
            }
            finally
            {
                receiver.Stop();
            }
        }

        [Fact]
        public void AnnouncesCallerIPOverUdpAndRestartsAfterStop()
        {
            var receiver = new UDPReceiver();
            using (var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 15212)))
            {
                // If no announcement comes within 8 seconds, Receive throws and the test fails.
                udp.Client.ReceiveTimeout = 8000;
                receiver.Start();
                IPEndPoint from = null;
                byte[] datagram = udp.Receive(ref from);
                receiver.Stop();

                using (var zip = ZipFile.Read(new MemoryStream(datagram)))
                using (var ms = new MemoryStream())
                {
                    zip.Entries.Single().Extract(ms);
                    Assert.StartsWith("NorlaDorCallerIP|", Encoding.UTF8.GetString(ms.ToArray()));
                }
            }

            var received = new BlockingCollection<string>();
            receiver.OnReceiveMessage += received.Add;
            // The same instance, started again after Stop, must bind its port again and deliver to
            // a handler added while it was stopped.
            receiver.Start();
            try
            {
                Send(Zip("{}"));
                Assert.True(received.TryTake(out string message, 5000));
                Assert.Equal("{}", message);
            }
            finally
            {
                receiver.Stop();
            }
        }

        [Fact]
        public void WaitRoomReadsBackItsNameList()
        {
            var sent = new ReceiveJSON { WaitRoom = new[] { new WaitRoom { WaitRoomName = "내과" } } };

            // This is a JSON round trip. WaitRoomEtcInfo was never set, yet it reads back as 진료중,
            // and WaitRoomNameList splits the name into one string per character.
            var json = JsonConvert.DeserializeObject<ReceiveJSON>(JsonConvert.SerializeObject(sent));

            WaitRoom room = json.WaitRoom.Single();
            Assert.Equal(new[] { "내", "과" }, room.WaitRoomNameList);
            Assert.Equal(2, room.WaitRoomNameLength);
            Assert.Equal("진료중", room.WaitRoomEtcInfo);
        }
    }
}
