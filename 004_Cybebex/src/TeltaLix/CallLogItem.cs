/*
 * Holds one call-log entry as plain public fields, including a name, a number, a direction, a
 * duration in seconds and a MobComm.UserStatus, and implements ICybebexData.
 */
using System;

namespace TeltaLix
{
    public partial class CallLogItem : ICybebexData
    {
        public string DisplayName;
        public int Type;
        public int CybebexType;
        public int rowid;
        public int Direction;
        public long DurationSeconds;
        public long datemsepoch;

        public string Number;
        public string NumberLabel;

        public int callednumbertype;

        public string userid;

        public MobComm.UserStatus us;
    }
}
