/*
 * Integer audit-state codes: 0 for unknown, 1 to 3 for audited, unaudited and exception.
 */
namespace BRARENEX.MobileBase
{
    public static class AuditStatus
    {
        public static readonly int Unknown = 0;
        public static readonly int Audited = 1;
        public static readonly int Unaudited = 2;
        public static readonly int Exception = 3;
    }
}
