/*
 * Reads the announcement volumes and a notification sound from an INI file named after the
 * executable, then starts a UDPReceiver and keeps the process alive with Application.Run, a
 * message loop with no form. Each received message is parsed as ReceiveJSON and, if it carries a
 * patient name, spoken through a new TTSNotifier built from the two volumes.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;
using NorlaDor.Media.Receiver;
using NorlaDor.Utilities.Logging;
using YSRCallPatient.Class;
using YSRCallPatient.Class.Utils;
using YSRCallPatient.Const;

namespace YSRCallPatient
{
    static class Program
    {
        /// <summary>
        /// 호출 요청을 수신하여 환자 이름과 호실을 음성으로 안내한다.
        /// </summary>
        [STAThread]
        static void Main()
        {
            log4net.Config.XmlConfigurator.Configure();
            ILogger logger = new Logger();

            IniFiles sysIni = new IniFiles(Path.GetFileNameWithoutExtension(Environment.GetCommandLineArgs()[0]) + ".ini");
            // With the invariant culture, "0.2" parses with a dot whatever the system locale; a
            // value that does not parse throws here and stops startup.
            Single callVolume = Single.Parse(sysIni.ReadString("Config", Consts.OPT_CALL_VOLUME, "1.0"), CultureInfo.InvariantCulture);
            Single otherVolume = Single.Parse(sysIni.ReadString("Config", Consts.OPT_OTHER_VOLUME, "0.2"), CultureInfo.InvariantCulture);
            string notiWave = sysIni.ReadString("Config", Consts.OPT_NOTI_WAVE, "");

            UDPReceiver receiver = new UDPReceiver();
            receiver.OnReceiveMessage += message =>
            {
                try
                {
                    ReceiveJSON json = JsonConvert.DeserializeObject<ReceiveJSON>(message);
                    // 호출 환자 이름이 없는 메시지는 안내하지 않는다.
                    if (json.CallPatient?.PName != null)
                        new TTSNotifier(callVolume, otherVolume).PlaySound(json.CallPatient.PName, json.CallPatient.CallPCName, notiWave);
                }
                catch (Exception ex)
                {
                    logger.ErrorLog("OnReceiveMessage", ex);
                }
            };
            receiver.Start();
            Application.Run();
        }
    }
}
