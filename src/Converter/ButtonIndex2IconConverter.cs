/*
 * Maps an integer button index to a PNG under the application's Resources/Images pack path,
 * cycling through four icons: index 5 gives 5 % 4 + 1 = 2, so 2.png. Conversion works one way
 * only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace MediaViewer.Converter
{
    public class ButtonIndex2IconConverter : IValueConverter
    {

        public static string IconResource = @"pack://application:,,,/Resources/Images/";
        public static string Ext = ".png";
        public const int TotalCount = 4;

        #region IValueConverter Members
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            BitmapImage bi = new BitmapImage();
            bi.BeginInit();
            // value must be a boxed int. A negative index such as -1 yields -1 % 4 + 1 = 0, which
            // gives 0.png.
            bi.UriSource = new Uri(IconResource + (((int)value) % TotalCount + 1).ToString() + Ext, UriKind.RelativeOrAbsolute);
            bi.EndInit();
            return bi;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
