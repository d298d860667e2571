/*
 * Picks one of two resource strings for a WPF binding from a boolean selection flag. It converts
 * one way only, because ConvertBack always throws.
 */
namespace Hotspot
{
    using System;
    using System.Windows.Data;
    using Resources;

    public class PackageSelectStatusToBgPathConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value is unboxed directly, so a null or non-bool binding value throws instead of
            // falling through to the second string.
            if ((bool) value)
                return StringResources.GetString(1798);
            return StringResources.GetString(1850);
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
