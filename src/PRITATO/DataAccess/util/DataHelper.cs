/*
 * Turns a string into the matching member of a given enum type.
 */
using System;

namespace PRITATO.DataAccess.util
{
	public class DataHelper
	{
		/// <summary>
		/// 取枚举中同名的成员，不区分大小写
		/// </summary>
		public static object StringValueToEnum(Type enumType, string value)
		{
			// Throws ArgumentException when nothing matches; numeric strings are also accepted.
			return Enum.Parse(enumType, value, true);
		}
	}
}
