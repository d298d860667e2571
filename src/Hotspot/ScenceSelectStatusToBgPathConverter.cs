/*
 * Turns a selection flag into a relative background image path for binding: true gives
 * scencebg1.png and false gives scencebg.png.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace Hotspot
{
    public class ScenceSelectStatusToBgPathConverter: IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // The value is cast straight to bool, so null or a non-bool value throws here.
            if ((bool)value==true)
            {
                return @"Image\spot\scencebg1.png";

            }
            else
            {
                return @"Image\spot\scencebg.png";
            }
        }

        /// <summary>
        /// Binding back to the source is not supported and always throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

}
