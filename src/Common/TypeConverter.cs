/*
 * CashRegister.Common.TypeConverter: reads a value that may be empty as a number.
 */
using System;

namespace CashRegister.Common
{
    public class TypeConverter
    {
        /// <summary>The value as an int; null, DBNull or text that is not a number gives 0.</summary>
        public static int ObjectToInt32(object value)
        {
            int n;
            return value != null && int.TryParse(value.ToString(), out n) ? n : 0;
        }
    }
}
