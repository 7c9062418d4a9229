namespace WebsiteSerialLibrary.CustomData
{
    using System;
    using System.Globalization;

    using Xenocode.Client.Attributes;

    /// <summary>
    /// This Abstract class forms the base of data types that are based off
    /// Dates.
    /// </summary>
    public abstract class DateBaseType : UIntBaseType
    {
        #region Public Readonly Properties

        /// <summary>
        /// Base Start Date for where we are keeping track.
        /// </summary>
        [RenameSymbol(false)]
        public readonly DateTime StartDate = new DateTime(2009, 1, 1);

        #endregion Public Readonly Properties

        #region Constructor

        /// <summary>
        /// Constructor that adheres to the <see cref="DataBaseType"/> constructor.
        /// </summary>
        /// <param name="id"> identifies what type of object this is.</param>
        /// <param name="typeCh"> character code to identify this type.</param>
        /// <param name="idBits"> number of bits the Id takes up.</param>
        protected DateBaseType(int id, string typeCh, int idBits)
            : base(id, typeCh, idBits)
        { }
        
        #endregion Constructor
        
        #region Public Methods (using .Net)

        /// <summary>
        /// Converts a String (yyyyMMdd) Format into this <see cref="DataBaseType"/>'s
        /// integral day count since Starting Date.
        /// </summary>
        /// <param name="str"> the string to interprit.</param>
        /// <returns> true if the string is valid, false otherwise</returns>
        [RenameSymbol(false)]
        protected override bool InternalSetString(string str)
        {
            // Get the Date out from the Date Format
            DateTime time;
            // checks to see if it is a valid DateTime
            if (!DateTime.TryParseExact(str, "yyyyMMdd", null, DateTimeStyles.None, out time))
            {
                // A null format provider means the current culture is used. Anything that is not
                // exactly eight digits of a real date, in yyyyMMdd form, is rejected.
                return false;
            }
            // Finds the Elapsed time since the Start Date
            TimeSpan tDiff = time - StartDate;
            // Inserts the value
            Data = (uint)Math.Max(Math.Round(tDiff.TotalDays),0);

            // Both dates are at midnight, so TotalDays is whole. Dates before the start date are
            // clamped to 0. Examples: 20090201 gives 31, 20100101 gives 365, and 20081231 gives 0.
            return true; // Operation Success.
        }

        /// <summary>
        /// Converts the <see cref="DateBaseType"/> to a Date string format (yyyyMMdd).
        /// </summary>
        /// <returns> the new string representation of the <see cref="DateBaseType"/>.</returns>
        [RenameSymbol(false)]
        protected override string InternalToString()
        {
            // Data is cast to int as a day count. For example, 31 adds 31 days and gives 20090201.
            // A count that takes the date past DateTime.MaxValue makes Add throw.
            TimeSpan tDiff = new TimeSpan((int)Data, 0, 0, 0);
            DateTime newTime = StartDate.Add(tDiff);
            return newTime.ToString("yyyyMMdd");
        }
        
        #endregion Public Methods (using .Net)
    }
}
