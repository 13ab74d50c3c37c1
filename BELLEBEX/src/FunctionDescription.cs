using System;
using BELVITOR;

namespace BELLEBEX
{
    /// <summary>
    /// One timed job of the sync loop (SyncEngine.Run): the job, its interval and the time it is
    /// due next. The loop sorts the jobs by due time and runs the first.
    /// </summary>
    public class FunctionDescription
    {
        private ActionType actionType;
        private int interval;
        private bool critical;
        private bool messages;
        private bool skipWhileStopped;
        private LogIO log;
        private FuncDel1 function;
        private DateTime dateTimeToCall;
        private int loadLevel = 1;

        /// <param name="actionType">which job this is</param>
        /// <param name="interval">milliseconds between two runs at load level 1</param>
        /// <param name="critical">a failing critical job ends the loop</param>
        /// <param name="messages">passed on to the job: it may show messages</param>
        /// <param name="skipWhileStopped">passed on to the job: it does nothing while the sync barrier is set</param>
        /// <param name="log">the engine log, whose level is passed on to the job</param>
        /// <param name="function">the job</param>
        public FunctionDescription(ActionType actionType, int interval, bool critical, bool messages, bool skipWhileStopped, LogIO log, FuncDel1 function)
        {
            this.actionType = actionType;
            this.interval = interval;
            this.critical = critical;
            this.messages = messages;
            this.skipWhileStopped = skipWhileStopped;
            this.log = log;
            this.function = function;
            this.dateTimeToCall = DateTime.Now;
        }

        public DateTime getDateTimeToCall()
        {
            return dateTimeToCall;
        }

        public void setDateTimeToCall(DateTime dateTimeToCall)
        {
            this.dateTimeToCall = dateTimeToCall;
        }

        public ActionType getActionType()
        {
            return actionType;
        }

        /// <summary>
        /// The interval in milliseconds stretched by the current load level.
        /// </summary>
        public int getInterval()
        {
            return interval * loadLevel;
        }

        /// <summary>
        /// Sets the load level (1 to 6 by CPU load, 8 while paused) that stretches the interval
        /// until the next run.
        /// </summary>
        public void setLoadLevel(int loadLevel)
        {
            this.loadLevel = loadLevel;
        }

        public bool isCritical()
        {
            return critical;
        }

        /// <summary>
        /// Runs the job once it is due and makes it due again one interval after it finished; a job
        /// not yet due does nothing (the loop calls the head of its sorted list on every pass).
        /// </summary>
        public bool execute()
        {
            if (DateTime.Now < dateTimeToCall)
                return true;
            bool result = function(log.curLogLevel, messages, skipWhileStopped);
            dateTimeToCall = DateTime.Now.AddMilliseconds(getInterval());
            return result;
        }

        /// <summary>
        /// Orders jobs by due time, the earliest first.
        /// </summary>
        public static int Compare(FunctionDescription x, FunctionDescription y)
        {
            return x.dateTimeToCall.CompareTo(y.dateTimeToCall);
        }
    }
}
