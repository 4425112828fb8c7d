/*
 * Converts image indexes between int and string for the property grid, showing -1 as "[none]".
 * Only strings are handled here; all other conversions go to the base TypeConverter.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace FenviRo.Action.Design
{
	internal class IndexConverter:TypeConverter
	{
		public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context,
											System.Type sourceType)
		{
			if (sourceType== typeof(System.String)) return true;
 
			return base.CanConvertFrom (context,sourceType);
		}
		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context,
			System.Type destinationType)
		{
			if (destinationType== typeof(System.String)) return true;
 
			return base.CanConvertTo (context,destinationType);
		}
		public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context,
			System.Globalization.CultureInfo culture, object value)
		{
			if (value is string)
			{
				int index=0;

				string s=(string) value;

				// Empty text and "[none]" both mean no image.
				if (s.Length ==0 || s=="[none]" )
					return -1;

				try
				{
					// ToUInt16 accepts only 0 to 65535. "12" gives 12, while "-3" or "abc" throws
					// and becomes -1.
					index=Convert.ToUInt16 (s);
				}
				catch
				{
					return -1;
				}
				return index;
			}

            return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo (System.ComponentModel.ITypeDescriptorContext context,
			System.Globalization.CultureInfo culture, object value,System.Type destinationType)
		{
			if (destinationType == typeof(string) && value is int) 
			{
				// For example, 4 becomes "4", and -1 or any other negative value becomes "[none]".
				return ((int)value > -1 ? value.ToString() : "[none]");
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
