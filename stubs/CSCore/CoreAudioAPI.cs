// Stand-in for CSCore's Core Audio wrappers (CSCore.CoreAudioAPI), which are COM on Windows.
// Only what TTSNotifier calls. The default render device's audio sessions are the lines of the
// text file named by the AUDIO_SESSIONS environment variable: "process id<TAB>display name<TAB>volume".
// No variable or no file: no sessions. Setting MasterVolume writes that line back at once.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace CSCore
{
    /// <summary>
    /// Base of the stand-in's Core Audio objects: nothing to release.
    /// </summary>
    public abstract class ComObject : IDisposable
    {
        public void Dispose()
        {
        }
    }
}

namespace CSCore.CoreAudioAPI
{
    public enum DataFlow
    {
        Render,
        Capture,
        All
    }

    public enum Role
    {
        Console,
        Multimedia,
        Communications
    }

    public class MMDeviceEnumerator : ComObject
    {
        /// <summary>
        /// The role is ignored in this stub; in Core Audio each role can have its own default
        /// endpoint.
        /// </summary>
        public MMDevice GetDefaultAudioEndpoint(DataFlow dataFlow, Role role)
            => new MMDevice(dataFlow);
    }

    public class MMDevice : ComObject
    {
        internal DataFlow DataFlow { get; }

        internal MMDevice(DataFlow dataFlow)
        {
            DataFlow = dataFlow;
        }
    }

    public class AudioSessionManager2 : ComObject
    {
        private readonly bool _render;

        private AudioSessionManager2(bool render)
        {
            _render = render;
        }

        public static AudioSessionManager2 FromMMDevice(MMDevice device)
            => new AudioSessionManager2(device.DataFlow == DataFlow.Render);

        /// <summary>
        /// Only a render device lists sessions in this stub; on Windows, capture endpoints have
        /// audio sessions as well.
        /// </summary>
        public AudioSessionEnumerator GetSessionEnumerator()
        {
            var sessions = new List<AudioSessionControl>();
            string path = Environment.GetEnvironmentVariable("AUDIO_SESSIONS");
            if (_render && !string.IsNullOrEmpty(path) && File.Exists(path))
            {
                string[] lines = File.ReadAllLines(path);
                for (int i = 0; i < lines.Length; i++)
                    if (lines[i].Trim().Length > 0)
                        sessions.Add(new AudioSessionControl(path, i));
            }
            return new AudioSessionEnumerator(sessions);
        }
    }

    public class AudioSessionEnumerator : ComObject, IEnumerable<AudioSessionControl>
    {
        private readonly List<AudioSessionControl> _sessions;

        internal AudioSessionEnumerator(List<AudioSessionControl> sessions)
        {
            _sessions = sessions;
        }

        public IEnumerator<AudioSessionControl> GetEnumerator() => _sessions.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// One line of the sessions file.
    /// </summary>
    public class AudioSessionControl : ComObject
    {
        internal string Path { get; }
        internal int Line { get; }

        internal AudioSessionControl(string path, int line)
        {
            Path = path;
            Line = line;
        }

        internal string[] Fields => File.ReadAllLines(Path)[Line].Split('\t');

        public T QueryInterface<T>() where T : ComObject
        {
            if (typeof(T) == typeof(AudioSessionControl2))
                return (T)(object)new AudioSessionControl2(this);
            if (typeof(T) == typeof(SimpleAudioVolume))
                return (T)(object)new SimpleAudioVolume(this);
            throw new InvalidCastException(typeof(T).Name);
        }
    }

    public class AudioSessionControl2 : ComObject
    {
        private readonly AudioSessionControl _session;

        internal AudioSessionControl2(AudioSessionControl session)
        {
            _session = session;
        }

        public int ProcessID => int.Parse(_session.Fields[0], CultureInfo.InvariantCulture);

        public string DisplayName => _session.Fields[1];
    }

    public class SimpleAudioVolume : ComObject
    {
        private readonly AudioSessionControl _session;

        internal SimpleAudioVolume(AudioSessionControl session)
        {
            _session = session;
        }

        public float MasterVolume
        {
            get => float.Parse(_session.Fields[2], CultureInfo.InvariantCulture);
            set
            {
                string[] lines = File.ReadAllLines(_session.Path);
                string[] fields = lines[_session.Line].Split('\t');
                fields[2] = value.ToString(CultureInfo.InvariantCulture);
                lines[_session.Line] = string.Join("\t", fields);
                File.WriteAllLines(_session.Path, lines);
            }
        }
    }
}
