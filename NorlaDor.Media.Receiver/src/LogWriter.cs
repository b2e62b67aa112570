/*
 * Writes received message text to a daily log file under the application's RecvLog folder. Callers
 * use the shared Instance and call WriteToLog, which queues a Log entry stamped with the current
 * date and time and then flushes the queue to disk while holding the queue lock. Each flush keeps
 * only the file for the entry's date and deletes every other file and subfolder in that folder.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.IO;

namespace NorlaDor.Media.Receiver
{
    public class RecvLog
    {
        //인스턴스
        private static RecvLog m_Instance;

        //로그 디렉토리
        private static string logDir = System.Windows.Forms.Application.StartupPath + "\\RecvLog\\";
        //로그 파일
        private static string logFile = "RecvLog.txt";

        //로그 최대 기간
        private static int maxLogAge = 1;

        //최대 로그 개수
        private static int queueSize = 1;

        //로그 버퍼
        private static Queue<Log> logQueue = new Queue<Log>();

        //마지막 Flushed 시점
        private static DateTime LastFlushed = DateTime.Now;

        //생성자
        public RecvLog() { }

        //소멸자
        ~RecvLog()
        { FlushLog(); }

        /// <summary>
        /// Created on first access and reused for every later call.
        /// </summary>
        public static RecvLog Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new RecvLog();
                }
                return m_Instance;
            }
        }

        //queue size를 벗어나면 파일에다가 기록
        public void WriteToLog(String message)
        {
            lock(logQueue)
            {
                Log log = new Log(message);
                logQueue.Enqueue(log);

                // With queueSize at 1 the count check is always true right after an enqueue, so
                // every message is written at once and the short-circuit means DoPeriodicFlush is
                // not evaluated here.
                if (logQueue.Count >= queueSize || DoPeriodicFlush())
                { FlushLog(); }
            }
        }

        //DateTime 때문에 사용하는 함수

        private bool DoPeriodicFlush()
        {
            // LastFlushed moves only when at least maxLogAge seconds (1) have passed; otherwise it
            // stays, and the next call compares against the same instant.
            if ((DateTime.Now - LastFlushed).TotalSeconds >= maxLogAge)
            {
                LastFlushed = DateTime.Now;
                return true;
            }

            else
            { return false; }
        }


        //로그 파일 만들어내는 함수
        private void FlushLog()
        {
            while (logQueue.Count > 0)
            {
                Log log = logQueue.Dequeue();
                // The file name is the entry's yyyy-MM-dd date, an underscore and RecvLog.txt, so
                // entries stamped after midnight go to a new file and the previous day's file is
                // deleted below.
                string LogFilePath = logDir + log.LogDate + "_" + logFile;

                if (!Directory.Exists(logDir))
                { Directory.CreateDirectory(logDir); }

                DirectoryInfo dirInfo = new DirectoryInfo(logDir);
                foreach (FileInfo file in dirInfo.GetFiles())
                { if (file.Name != log.LogDate + "_" + logFile) file.Delete(); }

                foreach (DirectoryInfo subDirInfo in dirInfo.GetDirectories())
                { subDirInfo.Delete(true); }


                // Appends when a file for that date exists, otherwise creates it; each entry opens
                // and closes the file and writes one tab-separated time and message line.
                FileMode mode = FileMode.Create;
                if (File.Exists(LogFilePath))
                { mode = FileMode.Append; }

                using (FileStream fileStream = File.Open(LogFilePath, mode, FileAccess.Write))
                {
                    using (StreamWriter streamWriter = new StreamWriter(fileStream))
                    {
                        streamWriter.WriteLine(String.Format("{0}\t{1}", log.LogTime, log.Message));
                    }
                }
            }
        }
    }

    /// <summary>
    /// 로그 내용
    /// </summary>
    public class Log
    {
        public string Message { get; set; }

        public string LogTime { get; set; }

        public string LogDate { get; set; }

        public Log(String message)
        {
            this.Message = message;
            this.LogDate = DateTime.Now.ToString("yyyy-MM-dd");
            // 12-hour clock with milliseconds and an AM/PM marker, e.g. 03:04:05.678 PM.
            this.LogTime = DateTime.Now.ToString("hh:mm:ss.fff tt");
            
        }
    }
}
