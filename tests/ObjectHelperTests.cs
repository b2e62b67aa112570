/*
 * Checks the object, date, stream and event helpers, one family per test, each against fixed
 * inputs; dates are given explicitly so no result depends on today.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using NorlaDor.Utilities.Enums;
using NorlaDor.Utilities.Helpers;
using Xunit;

namespace NorlaDor.Tests
{
    /// <summary>
    /// Objects, dates, streams and events.
    /// </summary>
    public class ObjectHelperTests
    {
        [Fact]
        public void ConvertsAndFallsBackToTheDefaultOnlyWhenAsked()
        {
            Assert.Equal(12, "12".ConvertTo<int>());
            Assert.Equal("12", 12.ConvertTo<string>(null, false));
            // A null source gives the default even without the flag. A failed conversion gives the
            // default only when the flag is true, and throws otherwise.
            Assert.Equal(7, ((object)null).ConvertTo(7));
            Assert.Equal(5, "abc".ConvertTo(5, true));
            Assert.Equal(7, ((object)null).ConvertTo(7, true));
            Assert.ThrowsAny<Exception>(() => "abc".ConvertTo(5, false));
        }

        [Fact]
        public void ChecksRangesValuesAndNulls()
        {
            Assert.True(5.IsBetween(1, 10));
            // The bounds may come in either order, and both ends count.
            Assert.True(5.IsBetween(10, 1));
            Assert.True(10.IsBetween(1, 10));
            Assert.False(11.IsBetween(10, 1));
            Assert.True("b".EqualsAny("a", "b"));
            Assert.False("c".EqualsAny("a", "b"));
            Assert.Equal("none", ((string)null).IfNull("none"));
            Assert.Equal("set", "set".IfNull("none"));
            Assert.True(((int?)3).HasValueAndEquals(3));
            Assert.False(((int?)null).HasValueAndEquals(3));
            Assert.False(((int?)3).HasValueAndEquals((int?)null));
            Assert.True(DBNull.Value.IsNullOrDBNull());
            Assert.True(((object)null).IsNullOrDBNull());
            Assert.False(0.IsNullOrDBNull());
            Assert.Throws<ArgumentNullException>(() => ((object)null).ExceptionIfNullOrEmpty("src"));
            // These are binary units: 2 MB is 2 × 1024² = 2097152, and 1 TB is 1024⁴ =
            // 1099511627776, which needs a long.
            Assert.Equal(2097152, 2.MB());
            Assert.Equal(1099511627776L, 1.TB());
        }

        [Fact]
        public void WriteLineWritesTheObjectAsALine()
        {
            TextWriter console = Console.Out;
            var writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                42.WriteLine();
            }
            finally
            {
                // Console output is put back in finally, so a failing call does not leave later
                // tests writing into the StringWriter.
                Console.SetOut(console);
            }
            Assert.Equal("42" + Environment.NewLine, writer.ToString());
        }

        [Fact]
        public void AgeCountsTheBirthdayAndKoreanAgeCountsTheYears()
        {
            var born = new DateTime(2000, 5, 10);

            // Born on 10 May 2000, the age is 23 the day before the 2024 birthday and 24 on the
            // birthday itself. The Korean count gives 2024 - 2000 + 1 = 25 whatever the day.
            Assert.Equal(23, born.GetAge(new DateTime(2024, 5, 9), false));
            Assert.Equal(24, born.GetAge(new DateTime(2024, 5, 10), false));
            Assert.Equal(25, born.GetAge(new DateTime(2024, 5, 9), true));
        }

        [Fact]
        public void MonthQuarterAndYearBoundsAndWeekends()
        {
            var may = new DateTime(2024, 5, 15);

            // May lies in the second quarter, so its bounds are 1 April and 30 June. Year gives 31
            // December, and the default is the month itself: 29 February in the leap year 2024.
            Assert.Equal(new DateTime(2024, 4, 1), may.GetFirstDayOfMonth(DateType.Quarter));
            Assert.Equal(new DateTime(2024, 6, 30), may.GetLastDayOfMonth(DateType.Quarter));
            Assert.Equal(new DateTime(2024, 12, 31), may.GetLastDayOfMonth(DateType.Year));
            Assert.Equal(new DateTime(2024, 2, 29), new DateTime(2024, 2, 10).GetLastDayOfMonth());
            // AddMonths clamps 31 January to 28 February 2023, a month of 28 days.
            Assert.Equal(28, new DateTime(2023, 1, 31).AddMonths(1).GetCountDaysOfMonth());
            Assert.True(new DateTime(2024, 5, 18).IsWeekend());
            Assert.True(new DateTime(2024, 5, 17).IsWeekDay());
        }

        [Fact]
        public void StreamsReadTextAndRefuseWhatTheyCannotDo()
        {
            Assert.Equal("홍길동", new MemoryStream(Encoding.UTF8.GetBytes("홍길동")).ReadToEnd());

            string path = Path.GetTempFileName();
            // GetReader on a write-only stream and GetWriter on a read-only one both throw
            // InvalidOperationException.
            using (var writeOnly = new FileStream(path, FileMode.Create, FileAccess.Write))
                Assert.Throws<InvalidOperationException>(() => writeOnly.GetReader());
            Assert.Throws<InvalidOperationException>(() => new MemoryStream(new byte[1], false).GetWriter());
        }

        /// <summary>
        /// A subscriber owned by another thread, as a control is.
        /// </summary>
        class OtherThreadSubscriber : ISynchronizeInvoke
        {
            public int Invoked, Handled;
            public bool InvokeRequired => true;
            /// <summary>
            /// Counts the call and runs the delegate at once on the calling thread; since
            /// InvokeRequired is always true, any call to this subscriber that needs marshalling
            /// comes through here.
            /// </summary>
            public object Invoke(Delegate method, object[] args) { Invoked++; return method.DynamicInvoke(args); }
            public IAsyncResult BeginInvoke(Delegate method, object[] args) => throw new NotSupportedException();
            public object EndInvoke(IAsyncResult result) => throw new NotSupportedException();
            public void Handle(object sender, EventArgs e) => Handled++;
        }

        [Fact]
        public void EventsReachEachSubscriberOnceOnItsOwnThread()
        {
            EventHandler<EventArgs> handler = null;
            // Raising a null handler does nothing and throws nothing.
            handler.RaiseEvent(this, EventArgs.Empty);
            handler.RaiseEventForUIThread(this, EventArgs.Empty);

            var control = new OtherThreadSubscriber();
            int plain = 0;
            handler += control.Handle;
            handler += (sender, e) => plain++;

            handler.RaiseEventForUIThread(this, EventArgs.Empty);

            // The subscriber whose target needs invoking is reached once, through Invoke, and the
            // plain lambda once, directly; neither runs twice.
            Assert.Equal(1, control.Invoked);
            Assert.Equal(1, control.Handled);
            Assert.Equal(1, plain);
        }
    }
}
