/*
 * Receives zip-compressed text messages over TCP and hands the decompressed text to
 * OnReceiveMessage subscribers. Start creates the shared byte queue, a logger and a background
 * accept thread that reads each connection to its end, queues the raw bytes and writes the decoded
 * text to RecvLog. A separate dequeue thread takes one queued message about every 250 ms,
 * decompresses it again and raises the event. On every fourth pass it also sends this host's
 * address over UDP in the same zip format. Stop closes the sockets and aborts the dequeue thread.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Threading;
using System.Configuration;

using NorlaDor.Utilities.Logging;
using Ionic.Zip;
using NorlaDor.Media.Receiver.JSONClass;


namespace NorlaDor.Media.Receiver
{
    public class UDPReceiver
    {
        #region 클래스 변수
        /// <summary>
        /// UDP Port번호
        /// </summary>
        private int UDP_PORT_NUMBER = 15210;
        /// <summary>
        /// Port the accept thread listens on, on all interfaces.
        /// </summary>
        private int TCP_PORT_NUMBER = 15211;
        /// <summary>
        /// Destination port for the periodic address announcement sent from StartThread.
        /// </summary>
        private int UDP_SEND_PORT = 15212;


        /// <summary>
        /// TcpListener
        /// </summary>
        private TcpListener TCPListener;
        /// <summary>
        /// UdpClient
        /// </summary>
        private UdpClient UDPListener;

        /// <summary>
        /// IAsyncResult
        /// </summary>
        private IAsyncResult ar_;

        /// <summary>
        /// 수신 버퍼 스택
        /// </summary>
        private ConcurrentQueue<byte[]> ReceiveBuff = null;

        private string LocalIP = string.Empty;


        private Thread DequeueThread = null;

        /// <summary>
        /// 로거
        /// </summary>
        private ILogger Logger = null;

        /// <summary>
        /// Checked by the accept loop between connections; Stop clears it so the loop ends once the
        /// listener has stopped.
        /// </summary>
        private bool Working = true;
        #endregion

        #region 외부에서 사용 되는 메소드
        /// <summary>
        /// 수신 시작
        /// </summary>
        public void Start()
        {
            // Start throws while either listener field is set, so Stop must run before starting
            // again.
            if (TCPListener != null || UDPListener != null)
            {
                //서비스 시작은 단 한번만.
                throw new Exception("Alread started, stop first");
            }
            // The queue, Working flag and Logger must exist before StartListening, because the
            // accept thread queues into ReceiveBuff and logs its errors through Logger.
            ReceiveBuff = new ConcurrentQueue<byte[]>();
            Working = true;

            DequeueThread = new Thread(StartThread);
            DequeueThread.Priority = ThreadPriority.Highest;


            Logger = new Logger();
            //소켓 처리
            StartListening();

            DequeueThread.Start();
        }

        /// <summary>
        /// 수신 정지
        /// </summary>
        public void Stop()
        {
            // All steps share one try, so an exception at any point is swallowed and the remaining
            // steps are skipped.
            try
            {
                if (TCPListener != null)
                {
                    Working = false;
                    // Stopping the listener makes a pending AcceptTcpClient throw; the accept loop
                    // logs that and, with Working already false, exits.
                    TCPListener.Stop();
                    TCPListener = null;
                }
                if (UDPListener != null)
                {
                    UDPListener.Close();
                    UDPListener = null;
                }
                DequeueThread.Abort();
            }
            catch
            {
                
            }
        }

        #endregion

        #region 소켓 연결,해제
        /// <summary>
        /// 소켓 생성 및 활성화, 데이터 수신 활성화
        /// </summary>
        private void StartListening()
        {
            // Creates the TCP listener only when none exists.
            if (TCPListener == null)
            {
                CreateTCPSocket();
            }
        }

        private void CreateTCPSocket()
        {
            new Thread(new ThreadStart(() =>
            {
                // LocalIP becomes the first address the host name resolves to; StartThread
                // announces this value, and it stays empty until this line runs.
                IPHostEntry IPHost = Dns.GetHostByName(Dns.GetHostName());

                LocalIP = IPHost.AddressList[0].ToString();

                TCPListener = new TcpListener(TCP_PORT_NUMBER);
                // ReuseAddress is set before Start so the bind can share the port with another
                // socket.
                TCPListener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                TCPListener.Start();

                while(Working)
                {
                    try
                    {
                        // Connections are served one at a time, and each is read until the sender
                        // closes its side, so a sender must close its stream to finish a message.
                        using (TcpClient CLIENT = TCPListener.AcceptTcpClient())
                        {
                            NetworkStream LStream = CLIENT.GetStream();
                            byte[] LBytes = ReadFully(LStream);

                            // The raw compressed bytes are queued, not the text; StartThread
                            // decompresses them again before raising the event.
                            lock (this)
                            {
                                //버퍼에 넣기
                                this.ReceiveBuff.Enqueue(LBytes);
                            }

                            #region Zip바이트를 txt 바이트로 변환
                            // Decompressing here only feeds the receive log; if it throws, the
                            // bytes are already queued and the exception is logged below.
                            string text = DecompressMessage(LBytes);
                            RecvLog.Instance.WriteToLog(text);
                            #endregion

                            CLIENT.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.ErrorLog(string.Format("Exception : {0}", ex.Message));
                    }
                }
            })).Start();
        }

        /// <summary>
        /// 소켓 생성 및 활성화, 데이터 수신 활성화
        /// </summary>
        private void CreateUDPSocket()
        {
            // Binds a broadcast-enabled UDP socket on all interfaces at UDP_PORT_NUMBER, with
            // address sharing so other sockets may use the same port.
            IPEndPoint LocalEP = new IPEndPoint(IPAddress.Any, UDP_PORT_NUMBER);

            UDPListener = new UdpClient();
            UDPListener.ExclusiveAddressUse = false;
            UDPListener.EnableBroadcast = true;
            UDPListener.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            UDPListener.Client.Bind(LocalEP);
        }

        private void StartThread()
        {
            // Cnt counts passes of the 250 ms loop; on the fourth pass it sends the announcement
            // and resets to 0, so sends come about once a second plus the 1–2 seconds Send itself
            // blocks this thread.
            int Cnt = 0;

            while (true)
            {
                Cnt++;
                if (Cnt % 4 == 0)
                {
                    Send("NorlaDorCallerIP|" + LocalIP, UDP_SEND_PORT);
                    Cnt = 0;
                }
                // At most one message is taken per pass, so a burst of N messages needs at least N
                // passes, about N × 250 ms.
                if (ReceiveBuff.Count > 0)
                {
                    byte[] bytes;
                    lock (this)
                    {
                        ReceiveBuff.TryDequeue(out bytes);
                    }
                    // A null from a failed TryDequeue, or an empty array from a connection that
                    // sent nothing, is dropped without raising the event.
                    if (bytes != null && bytes.Length > 0)
                    {
                        try
                        {
                            //byte[]를 메시지 형태로 변환
                            String Message = DecompressMessage(bytes);

                            if (OnReceiveMessage != null)
                            {
                                // Subscribers run on this dequeue thread; an exception from a
                                // handler or from decompression is logged and the loop goes on
                                // with the next item.
                                OnReceiveMessage(Message);
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.ErrorLog(string.Format("Exception : {0}", ex.Message));
                        }
                    }
                }
                Thread.Sleep(250);
            }
        }
        #endregion


        #region zlib 처리
        /// <summary>
        /// Zip 바이트를 풀어 문자열로 변환해서 반환
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        private string DecompressMessage(byte[] bytes)
        {
            // Reads the bytes as a zip archive and joins the UTF-8 text of every entry in archive
            // order; data that is not a valid archive throws to the caller.
            ZipFile zip = ZipFile.Read(new MemoryStream(bytes));
            MemoryStream ms = new MemoryStream();
            string message = string.Empty;
            foreach (ZipEntry zen in zip.Entries)
            {
                // Resetting the length reuses one stream, so each entry's bytes are decoded alone
                // rather than appended after earlier entries.
                ms.SetLength(0);
                zen.Extract(ms);
                message += Encoding.UTF8.GetString(ms.ToArray());
            }

            return message;
        }

        private static void CopyStream(Stream src, Stream dest)
        {
            // Copies in 1 KB chunks until Read returns 0, then flushes dest.
            byte[] bytes = new byte[1024];

            int current = src.Read(bytes, 0, bytes.Length);
            while (current > 0)
            {
                dest.Write(bytes, 0, current);
                current = src.Read(bytes, 0, bytes.Length);
            }
            dest.Flush();
        }
        #endregion

        #region Receive -> UDP 메시지를 수신했을 때
        /// <summary>
        /// UDP를 수신 했을 때 실행.
        /// </summary>
        /// <param name="ar"></param>
        private void Receive(IAsyncResult ar)
        {
            try
            {
                // Async UDP callback: EndReceive fills LocalEP with the sender, and the datagram
                // is queued like a TCP message with its text logged. StartListening here only
                // creates the TCP listener if none exists and does not begin another UDP receive.
                if (UDPListener != null)
                {
                    IPEndPoint LocalEP = new IPEndPoint(IPAddress.Any, UDP_PORT_NUMBER);

                    //EndRecevie를 통해 server가 보낸 데이터를 받습니다.
                    Byte[] receivedBytes = UDPListener.EndReceive(ar, ref LocalEP);

                    lock (this)
                    {
                        //버퍼에 넣기
                        this.ReceiveBuff.Enqueue(receivedBytes);
                    }

                    StartListening();

                    #region Zip바이트를 txt 바이트로 변환
                    string text = DecompressMessage(receivedBytes);
                    RecvLog.Instance.WriteToLog(text);
                    #endregion
                }
            }
            catch (SocketException ex)
            {
                //UDP Socket 예외 처리.
                Logger.ErrorLog(string.Format("SocketException : {0}", ex.Message));
            }
            catch (Exception ex)
            {
                Logger.ErrorLog(string.Format("Exception : {0}", ex.Message));
            }
        }
        #endregion

        private byte[] ReadFully(Stream input)
        {
            // Reads in 16 KB chunks until end of stream and returns everything as one array; if
            // nothing was sent, the array is empty.
            byte[] buffer = new byte[16 * 1024];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }
        #region UDP 메시지 Send

        /// <summary>
        /// UDP Message Send
        /// </summary>
        /// <param name="message"></param>
        public void Send(string Message, int Port = 15210)
        {
            MemoryStream ms = new MemoryStream();
            #region 문자열(txt)을 bin 파일로 압축
            try
            {
                // Packs the message as a single zip entry of UTF-8 bytes, the format
                // DecompressMessage reads back; Encoding.Default is the encoding the archive uses
                // for entry names.
                ZipFile zip = new ZipFile(Encoding.Default);
                //Zip파일 압축될 때 이벤트 핸들러 형태 등록
                zip.SaveProgress += new EventHandler<SaveProgressEventArgs>(SendDataSaveProgress);
                //Zip파일 내부에 텍스트 파일로 압축이 시작한다.
                zip.AddEntry("123.txt", Encoding.UTF8.GetBytes(Message));
                //스트림에 압축 파일 기록
                zip.Save(ms);
            }
            catch (Exception ex)
            {
                Logger.ErrorLog(string.Format("SendDataZipException : {0}", ex.Message));
            }
            #endregion

            try
            {
                #region 압축된 파일을 UDP로 Send

                //UdpClient 선언
                using (UdpClient UDPSender = new UdpClient())
                {
                    UDPSender.EnableBroadcast = true;
                    UDPSender.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);


                    //App.config 의 UDPSendAddress 로 전송 (병원 네트워크에서는 브로드캐스트 255.255.255.255)
                    IPEndPoint RemoteEP = new IPEndPoint(IPAddress.Parse(ConfigurationManager.AppSettings["UDPSendAddress"]), Port);

                    // The address comes from the UDPSendAddress app setting; if it is missing or
                    // not an IP address, Parse throws and the catch below logs it, so nothing is
                    // sent.
                    Byte[] SendBytes = ms.ToArray();

                    Random RND = new Random();

                    // Waits a random 0–999 ms before sending and 1000 ms after, so each call
                    // blocks its caller for between 1 and about 2 seconds.
                    Thread.Sleep(RND.Next(1000));

                    UDPSender.Send(SendBytes, SendBytes.Length, RemoteEP);

                    Thread.Sleep(1000);

                    UDPSender.Close();
                }
                #endregion
            }
            catch (Exception ex)
            {
                Logger.ErrorLog(string.Format("UdpClientSendException : {0}", ex.Message));
            }

        }

        /// <summary>
        /// Zip파일 생성시 이벤트 처리
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SendDataSaveProgress(object sender, SaveProgressEventArgs e)
        {
            // Both handled event types do nothing, so this handler has no effect on saving.
            switch (e.EventType)
            {
                //압축 시작할때
                case ZipProgressEventType.Saving_Started:
                    break;
                //압축 끝났을 때
                case ZipProgressEventType.Saving_Completed:
                    break;
            }
        }

        #endregion

        //receive 후에 이벤트 처리
        public delegate void ReceiveMessageHandler(String message);

        /// <summary>
        /// Raised from the dequeue thread with each decompressed message; with no subscribers the
        /// message is discarded.
        /// </summary>
        public event ReceiveMessageHandler OnReceiveMessage;
    }
}
