using System;
using System.Collections.Generic;
using System.Globalization;

namespace melsaTor.Converters
{
    /// <summary>
    /// Shows a list of strings as one line, separated by commas.
    /// </summary>
    public class StringlistToStringConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.Join(", ", (IEnumerable<string>)value);
        }
    }
}
