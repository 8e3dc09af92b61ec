namespace GalmeVio.Domain
{
    /// <summary>
    /// Six independent flags, one pair each for plain, currency and date user keys.
    /// </summary>
    public interface IHcKeyVisibility
    {
        /// <summary>
        /// User defined Key 1.
        /// </summary>
        bool IsUserKey1Visible { get; set; }

        /// <summary>
        /// User defined Key 2.
        /// </summary>
        bool IsUserKey2Visible { get; set; }

        /// <summary>
        /// User defined Currency key 1.
        /// </summary>
        bool IsCurrKey1Visible { get; set; }

        /// <summary>
        /// User defined currency key 2.
        /// </summary>
        bool IsCurrKey2Visible { get; set; }

        /// <summary>
        /// User defined Date key 1.
        /// </summary>
        bool IsDateKey1Visible { get; set; }

        /// <summary>
        /// User defined Date key 2.
        /// </summary>
        bool IsDateKey2Visible { get; set; }
    }
}
