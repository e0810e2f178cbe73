namespace LINQPad.OpenAccess.UI.Converters
{
	using System;
	using System.Globalization;
	using System.Windows.Data;

	/// <summary>
	/// NegateBooleanConverter.
	/// Allow to negate boolean value.
	/// </summary>
	[ValueConversion(typeof(bool), typeof(bool))]
	internal class NegateBooleanConverter : IValueConverter
	{
		/// <summary>
		/// Convert bool value.
		/// </summary>
		/// <param name="value">a value.</param>
		/// <param name="targetType">target type.</param>
		/// <param name="parameter">a parameter.</param>
		/// <param name="culture">a culture.</param>
		/// <returns>answer as object.</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Null and non-bool input throw, including a null coming from a nullable bool source.
			if (!(value is bool))
			{
				throw new NotSupportedException("Unsupported value !");
			}

			return !(bool)value;
		}

		/// <summary>
		/// Convert back to a value.
		/// </summary>
		/// <param name="value">a value.</param>
		/// <param name="targetType">target type.</param>
		/// <param name="parameter">a parameter.</param>
		/// <param name="culture">a culture.</param>
		/// <returns>answer as object.</returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Negation is its own inverse, so the same logic serves both directions of a two-way
			// binding.
			return this.Convert(value, targetType, parameter, culture);
		}
	}
}
