/*
 * Format provider that returns itself for any requested type and formats every value as the text
 * "Red", ignoring the format string and the argument.
 */
using System;

namespace QualeTor
{
    class CustomFormatter : IFormatProvider, ICustomFormatter
    {
        #region IFormatProvider Members

        public object GetFormat(Type type)
        {
            return this;
        }

        #endregion

        #region ICustomFormatter Members

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            return "Red";
        }

        #endregion
    }
}
