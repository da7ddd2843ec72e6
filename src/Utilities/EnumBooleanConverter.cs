/*
 * Lets a group of radio buttons drive one enum property. Each button passes its member name as the
 * parameter. Convert reports whether the bound value equals that member, and ConvertBack writes
 * that member back when the button becomes checked.
 */
using System;
using System.Windows.Data;

namespace RenteVik.Utilities
{
    public class EnumBooleanConverter : IValueConverter
    {
        public object
        Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (parameter is not string parameterString)
                return System.Windows.DependencyProperty.UnsetValue;

            // A value that is not a defined member of its enum gives UnsetValue instead of false.
            if (!System.Enum.IsDefined(value.GetType(), value))
                return System.Windows.DependencyProperty.UnsetValue;

            var parameterValue = System.Enum.Parse(value.GetType(), parameterString);

            return parameterValue.Equals(value);
        }

        public object
        ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (parameter is not string parameterString)
                return System.Windows.DependencyProperty.UnsetValue;

            // Only the option that becomes checked writes its value; unchecking one leaves the
            // source alone.
            if (value is not true)
                return Binding.DoNothing;

            // Parses against targetType, the enum type of the bound source property.
            return System.Enum.Parse(targetType, parameterString);
        }
    }
}
