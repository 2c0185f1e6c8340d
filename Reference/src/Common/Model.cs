/*
 * Flag enums shared by the attributes and modules. Each one defaults to its first member, value 0.
 */
namespace Reference.Common
{
    public enum EnModel
    {
        OnLine,
        OnTest
    }

    public enum EnLog
    {
        Normal,
        NotLog,
    }

    public enum EnAttr
    {
        Normal,
        NotCheckLog,
        NotCheckOrg,
        NotCheckPower
    }
}
