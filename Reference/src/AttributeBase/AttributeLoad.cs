/*
 * Marks a class or method with a string InterfaceId, an optional RunDesc (empty by default) and an
 * EnAttr flag (Normal by default). One target may carry it more than once, and subclasses do not
 * inherit it.
 */
using System;
using Reference.Common;

namespace Reference.AttributeBase
{
    [Serializable]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
    public class AttributeLoad : Attribute
    {
        public string InterfaceId { get; set; }
        public string RunDesc { get; set; }
        public EnAttr eAttr { get; set; }
        public AttributeLoad(string InterfaceId, 
            string RunDesc = "", 
            Common.EnAttr eAttr = Common.EnAttr.Normal )
        {
            this.InterfaceId = InterfaceId;
            this.RunDesc = RunDesc;
            this.eAttr = eAttr;
        }
    }
}
