// Stand-in for the speech web service that the wsdl-made client TTSServices calls: SOAP 1.1,
// namespace http://tempuri.org/, on 127.0.0.1 (the prefix is the first argument, else
// http://127.0.0.1:15280/). DownloadSpeechStream(AppCode, Text) answers the WAV that
// `espeak-ng -v ko` makes of Text, base64 in the SOAP answer.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace TTSServer
{
    static class Program
    {
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace Tempuri = "http://tempuri.org/";

        static void Main(string[] args)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(args.Length > 0 ? args[0] : "http://127.0.0.1:15280/");
            listener.Start();
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                XElement body;
                try
                {
                    XElement request = XDocument.Load(context.Request.InputStream).Root.Element(Soap + "Body").Element(Tempuri + "DownloadSpeechStream");
                    body = new XElement(Tempuri + "DownloadSpeechStreamResponse",
                        new XElement(Tempuri + "DownloadSpeechStreamResult", Convert.ToBase64String(Speak((string)request.Element(Tempuri + "Text")))));
                }
                catch (Exception ex)
                {
                    context.Response.StatusCode = 500;
                    body = new XElement(Soap + "Fault", new XElement("faultcode", "soap:Server"), new XElement("faultstring", ex.Message));
                }
                var answer = new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", body)));
                byte[] bytes = Encoding.UTF8.GetBytes(answer.Declaration + answer.ToString(SaveOptions.DisableFormatting));
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// The WAV that espeak-ng makes of text, in Korean.
        /// </summary>
        static byte[] Speak(string text)
        {
            string wav = Path.GetTempFileName();
            try
            {
                var info = new ProcessStartInfo("espeak-ng", "-v ko --stdin -w \"" + wav + "\"") { UseShellExecute = false, RedirectStandardInput = true };
                using (Process process = Process.Start(info))
                {
                    byte[] utf8 = Encoding.UTF8.GetBytes(text ?? "");
                    process.StandardInput.BaseStream.Write(utf8, 0, utf8.Length);
                    process.StandardInput.Close();
                    process.WaitForExit();
                    if (process.ExitCode != 0)
                        throw new InvalidOperationException("espeak-ng exited with " + process.ExitCode);
                }
                return File.ReadAllBytes(wav);
            }
            finally
            {
                File.Delete(wav);
            }
        }
    }
}
