/*
 * Maps a fraction to one of three opaque brushes for one-way bindings; the value must be a boxed
 * double, or the cast throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace MellaLio.Enterprise.ManagerApp.View
{
    public class DoubleToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var perc = (double)value;
            Brush b = new SolidColorBrush(Color.FromArgb(255, 119, 185, 123));
            // Both boundaries keep the brush created first: 0.3 and 0.6 stay with it, while 0.29
            // and 0.61 switch.
            if (perc < 0.3)
            {
                b = new SolidColorBrush(Color.FromArgb(255, 141, 146, 233));
            }
            else if (perc > 0.6)
            {
                b = new SolidColorBrush(Color.FromArgb(255, 99, 140, 102));
            }

            return b;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
