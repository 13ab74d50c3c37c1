/*
 * Runs three jobs through three sort-and-execute passes, then checks which jobs ran, the final
 * order and the new due times.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BELVITOR;
using Xunit;

namespace BELLEBEX.Tests
{
    /// <summary>The sync loop's job list, passed through as SyncEngine.Run does: sort by due time, run the head.</summary>
    public class FunctionDescriptionTests
    {
        [Fact]
        public void JobsRunInDueOrderOnlyWhenDueAndAreRescheduledByTheirInterval()
        {
            string logs = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "jobs-" + Guid.NewGuid().ToString("N"))).FullName;
            LogIO log = new LogIO(logs, "jobs", ".snlog", 2, 1, 10, 12, null);
            List<string> ran = new List<string>();
            // Each job records its name and the two flags it is called with, and reports success.
            Func<string, FuncDel1> job = name => (level, messages, skip) => { ran.Add(name + ":" + messages + skip); return true; };
            FunctionDescription later = new FunctionDescription(ActionType.CheckLicense, 60000, false, true, true, log, job("later"));
            FunctionDescription first = new FunctionDescription(ActionType.ProcessMisc, 60000, false, true, true, log, job("first"));
            FunctionDescription second = new FunctionDescription(ActionType.ProcessDebugList, 1000, false, false, false, log, job("second"));
            DateTime now = DateTime.Now;
            // first is 2 s and second 1 s overdue, so the sort puts first ahead of second even
            // though the list holds them the other way round.
            later.setDateTimeToCall(now.AddHours(1));
            first.setDateTimeToCall(now.AddSeconds(-2));
            second.setDateTimeToCall(now.AddSeconds(-1));
            // Load level 3 stretches second's 1000 ms interval to about 3 s, the range checked at
            // the end.
            second.setLoadLevel(3);
            List<FunctionDescription> jobs = new List<FunctionDescription> { later, second, first };

            for (int pass = 0; pass < 3; pass++)
            {
                jobs.Sort(FunctionDescription.Compare);
                // execute answers true on the third pass too, when the head is not yet due and its
                // job is not called.
                Assert.True(jobs[0].execute());
            }

            // The third pass found the head (second, due again in 3 s) not yet due: nothing ran.
            Assert.Equal(new[] { "first:TrueTrue", "second:FalseFalse" }, ran);
            Assert.Equal(new[] { second, first, later }, jobs);
            Assert.InRange((second.getDateTimeToCall() - now).TotalSeconds, 2.9, 4);
            Assert.InRange((first.getDateTimeToCall() - now).TotalSeconds, 59.9, 61);
        }
    }
}
