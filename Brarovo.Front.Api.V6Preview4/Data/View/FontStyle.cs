namespace Brarovo.Front.Api.V6Preview4.Data.View
{
    using System;

    /// <summary>
    /// FontStyle.
    /// </summary>
    [Flags]
    public enum FontStyle
    {
        /// <summary>
        /// Regular.
        /// </summary>
        /// <expectedValue>0x00</expectedValue>
        Regular = 0x00,

        /// <summary>
        /// Bold.
        /// </summary>
        /// <expectedValue>0x01</expectedValue>
        Bold = 0x01,

        /// <summary>
        /// Italic.
        /// </summary>
        /// <expectedValue>0x02</expectedValue>
        Italic = 0x02,

        /// <summary>
        /// UnderLine.
        /// </summary>
        /// <expectedValue>0x08</expectedValue>
        Underline = 0x08,

        /// <summary>
        /// StrikeOut.
        /// </summary>
        /// <expectedValue>0x80</expectedValue>
        Strikeout = 0x80
    }
}
