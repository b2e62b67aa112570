/*
 * Checks the shared helpers: the logger writes through whatever log4net appender is configured,
 * enum values give their display names, the registry helper saves, reads and removes values under
 * a fresh key, and the system information helper reports the OS and converts byte counts to whole
 * units.
 */
using System;
using System.Linq;
using log4net.Appender;
using log4net.Config;
using Level = log4net.Core.Level;
using LoggingEvent = log4net.Core.LoggingEvent;
using NorlaDor.Utilities.Enums;
using NorlaDor.Utilities.Helpers;
using NorlaDor.Utilities.Logging;
using YSRCallPatient.Const;
using Xunit;

namespace NorlaDor.Tests
{
    /// <summary>
    /// The logger, PC kinds, the registry and system information.
    /// </summary>
    public class SystemHelperTests
    {
        [Fact]
        public void LoggerWritesThroughTheConfiguredAppender()
        {
            var appender = new MemoryAppender();
            // Attaches the in-memory appender to log4net so that every event the logger emits can
            // be read back in order.
            BasicConfigurator.Configure(appender);
            ILogger logger = new Logger();
            var error = new InvalidOperationException("boom");

            logger.InfoLog("호출");
            logger.ErrorLog("failed", error);

            LoggingEvent[] events = appender.GetEvents();
            Assert.Equal(new[] { Level.Info, Level.Error }, events.Select(e => e.Level));
            Assert.Equal("호출", events[0].RenderedMessage);
            Assert.Null(events[0].ExceptionObject);
            Assert.Same(error, events[1].ExceptionObject);
            // The logger name is the Logger class's full name, not the name of the calling test
            // class.
            Assert.Equal(typeof(Logger).FullName, events[1].LoggerName);
        }

        [Fact]
        public void PcKindsShowTheirDisplayNames()
        {
            Assert.Equal("접수실", EmProgKind.pgkJubsu.DisplayInfoName());
            Assert.Equal("물리치료실", EmProgKind.pgkPhysic.DisplayInfoName());
            Assert.Equal("Quarter", DateType.Quarter.DisplayInfoName());
        }

        [Fact]
        public void RegistrySavesReadsAndRemovesValues()
        {
            // A new GUID under the test key keeps runs from seeing each other's values.
            string key = @"SOFTWARE\NorlaDorTests\" + Guid.NewGuid().ToString("N");

            Assert.True(RegistryHelper.SaveValue(key, "Room", "1번실"));
            Assert.True(RegistryHelper.SaveValue(key, "Name", "홍길동"));
            Assert.Equal("1번실", RegistryHelper.Read(key, "Room", ""));
            Assert.Equal("none", RegistryHelper.Read(key, "Missing", "none"));
            Assert.False(RegistryHelper.EditValue(key, "Room", "2번실"));   // access control is Windows' own
            Assert.True(RegistryHelper.RemoveValue(key, "Room"));
            Assert.Equal("none", RegistryHelper.Read(key, "Room", "none"));
            // Removing one value leaves the other value in the same key untouched.
            Assert.Equal("홍길동", RegistryHelper.Read(key, "Name", ""));
            // Removing the same value a second time reports false.
            Assert.False(RegistryHelper.RemoveValue(key, "Room"));
            // Reading from a key that does not exist throws, while the default only covers a
            // missing value in an existing key.
            Assert.Throws<NullReferenceException>(() => RegistryHelper.Read(key + "x", "Room", ""));
        }

        [Fact]
        public void OsVersionNamesItsBitnessAndSizesRoundToWholeUnits()
        {
            Assert.EndsWith(Environment.Is64BitOperatingSystem ? "(x64)" : "(x86)", SystemInformationHelper.GetOSVersion());
            Assert.StartsWith(Environment.OSVersion.VersionString, SystemInformationHelper.GetOSVersion());
            // Sizes round to whole units: 2684354560 bytes is 2.5 GB and gives 2, while 1536 bytes
            // is 1.5 KB and also gives 2, so halves go to the even neighbour.
            Assert.Equal(2, SystemInformationHelper.CalculateSize(2684354560, SizeType.GByte));
            Assert.Equal(16384, SystemInformationHelper.CalculateSize(17179869184, SizeType.MByte));
            Assert.Equal(2, SystemInformationHelper.CalculateSize(1536, SizeType.KByte));
            Assert.Equal(1536, SystemInformationHelper.CalculateSize(1536, SizeType.Byte));
        }
    }
}
