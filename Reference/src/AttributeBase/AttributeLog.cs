/*
 * Attribute holding a single EnLog value, Normal by default. It has no AttributeUsage, so the
 * language defaults apply.
 */
using System;
using Reference.Common;

namespace Reference.AttributeBase
{
    [Serializable]
    public class AttributeLog : Attribute
    {
        public EnLog eLog;

        public AttributeLog(Common.EnLog eLog = Common.EnLog.Normal)
        {
            this.eLog = eLog;
        }
    }
}
