/*
 * Points WINDIR at an empty temp folder, then writes and overwrites keys through IniFiles and
 * reads them back. It checks that section and key names match in any case, that a missing key or
 * section gives the default, and that the file lands in WINDIR.
 */
using System;
using System.IO;
using YSRCallPatient.Class.Utils;
using Xunit;

namespace NorlaDor.Tests
{
    public class IniFilesTests
    {
        [Fact]
        public void WritesThenReadsConfigKeysAndGivesDefaultsForMissingOnes()
        {
            string windir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(windir);
            Environment.SetEnvironmentVariable("WINDIR", windir);
            var ini = new IniFiles("YSRCallPatient.ini");

            ini.WriteString("Config", "NotiWave", "chime.mp3");
            ini.WriteString("Config", "CallVolume", "80");
            ini.WriteString("Config", "CallVolume", "90");

            Assert.Equal("chime.mp3", ini.ReadString("config", "notiwave", ""));
            Assert.Equal(90, ini.ReadInteger("Config", "CallVolume", 0));
            Assert.Equal("none", ini.ReadString("Config", "Missing", "none"));
            Assert.Equal(7, ini.ReadInteger("Other", "CallVolume", 7));
            Assert.True(File.Exists(Path.Combine(windir, "YSRCallPatient.ini")));
        }
    }
}
