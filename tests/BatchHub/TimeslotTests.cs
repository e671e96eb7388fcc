using System;
using NUnit.Framework;
using RaltaDor.IceNet.Domain.BatchHub.Engine.Utils;

namespace BatchHub.Tests
{
    /// <summary>The scheduling time slots of the engine (060).</summary>
    [TestFixture]
    public class TimeslotTests
    {
        [Test]
        public void ATimeslotMayEndAtMidnight()
        {
            // "24:00:00" is accepted as an end of 24 hours, and 23:30 on a Monday in UTC falls
            // inside the slot.
            var slot = new Timeslot(DayOfWeek.Monday, TimeZoneInfo.Utc, "22:00:00", "24:00:00");
            Assert.AreEqual(TimeSpan.FromHours(24), slot.EndTime);
            Assert.IsTrue(slot.IsInTimeslot(new DateTime(2024, 1, 1, 23, 30, 0, DateTimeKind.Utc)));
        }
    }
}
