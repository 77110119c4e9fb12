/*
 * Stand-in for SQL Server (stubs/): the T-SQL functions and type rules that SQLite lacks, added to
 * each SQLite connection (tsql_add, tsql_as, tsql_convert, tsql_dateadd, tsql_datediff,
 * tsql_datepart), and the conversions between .NET values, SQLite values and T-SQL types. Dates
 * are kept as text in the form yyyy-MM-dd HH:mm:ss.fff, so that they compare in order.
 */
using System.Globalization;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlClient
{
    internal static class TSqlFunctions
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        internal const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";
        private static readonly Text.RegularExpressions.Regex Stored = new Text.RegularExpressions.Regex(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3}$");

        internal static void Register(SqliteConnection db)
        {
            db.CreateFunction("tsql_add", (object a, object b) => Add(a, b));
            db.CreateFunction("tsql_convert", (string type, object value, object style) => Convert(type, value, style == null ? (int?)null : System.Convert.ToInt32(style)));
            db.CreateFunction("tsql_dateadd", (string part, long n, object d) => d == null ? null : (object)DateAdd(part, n, Date(d)).ToString(DateFormat, Inv));
            db.CreateFunction("tsql_datediff", (string part, object a, object b) => a == null || b == null ? null : (object)DateDiff(part, Date(a), Date(b)));
            db.CreateFunction("tsql_as", (object other, object value) => As(other, value));
            db.CreateFunction("tsql_datepart", (string part, object d) => d == null ? null : (object)DatePart(part, Date(d)));
        }

        /// <summary>T-SQL's +: text joins text, and numbers add (text that holds a number too).</summary>
        private static object Add(object a, object b)
        {
            if (a == null || b == null) return null;
            if (a is string sa && b is string sb) return sa + sb;
            if (a is long la && b is long lb) return la + lb;
            return Number(a) + Number(b);
        }

        /// <summary>
        /// T-SQL's conversion in a comparison: text compared with a date (a value in the stored
        /// date form) is read as a date, and text that is no date fails the statement.
        /// </summary>
        private static object As(object other, object value)
        {
            if (other is string o && value is string v && Stored.IsMatch(o) && !Stored.IsMatch(v))
                return Date(v).ToString(DateFormat, Inv);
            return value;
        }

        private static double Number(object v)
        {
            if (v is string s) return s.Trim() == "" ? 0 : double.Parse(s.Trim(), Inv);
            return System.Convert.ToDouble(v, Inv);
        }

        private static DateTime Date(object v)
        {
            if (v is string s)
            {
                if (TryDate(s, out DateTime d)) return d;
                throw new InvalidCastException("Conversion failed when converting date and/or time from character string.");
            }
            if (v is double || v is long) return new DateTime(1900, 1, 1).AddDays(Number(v));
            return (DateTime)v;
        }

        private static bool TryDate(string s, out DateTime d)
        {
            s = s.Trim();
            return DateTime.TryParseExact(s, new[] { "yyyyMMdd", "yyMMdd" }, Inv, DateTimeStyles.None, out d)
                || DateTime.TryParse(s, Inv, DateTimeStyles.None, out d);
        }

        private static string Part(string part)
        {
            switch (part.ToLowerInvariant())
            {
                case "yy": case "yyyy": case "year": return "year";
                case "qq": case "q": case "quarter": return "quarter";
                case "mm": case "m": case "month": return "month";
                case "dy": case "y": case "dayofyear": return "dayofyear";
                case "dd": case "d": case "day": return "day";
                case "wk": case "ww": case "week": return "week";
                case "dw": case "w": case "weekday": return "weekday";
                case "hh": case "hour": return "hour";
                case "mi": case "n": case "minute": return "minute";
                case "ss": case "s": case "second": return "second";
                case "ms": case "millisecond": return "millisecond";
                default: throw new ArgumentException("'" + part + "' is not a recognized datepart option.");
            }
        }

        private static DateTime DateAdd(string part, long n, DateTime d)
        {
            switch (Part(part))
            {
                case "year": return d.AddYears((int)n);
                case "quarter": return d.AddMonths(3 * (int)n);
                case "month": return d.AddMonths((int)n);
                case "week": return d.AddDays(7 * n);
                case "hour": return d.AddHours(n);
                case "minute": return d.AddMinutes(n);
                case "second": return d.AddSeconds(n);
                case "millisecond": return d.AddMilliseconds(n);
                default: return d.AddDays(n);
            }
        }

        /// <summary>Counts the boundaries of the part crossed between a and b, as T-SQL does.</summary>
        private static long DateDiff(string part, DateTime a, DateTime b)
        {
            switch (Part(part))
            {
                case "year": return b.Year - a.Year;
                case "quarter": return (b.Year - a.Year) * 4 + (b.Month - 1) / 3 - (a.Month - 1) / 3;
                case "month": return (b.Year - a.Year) * 12 + b.Month - a.Month;
                case "week": return ((b.Date - a.Date).Days + (int)a.DayOfWeek - (int)b.DayOfWeek) / 7;
                case "hour": return (long)(Trunc(b, TimeSpan.TicksPerHour) - Trunc(a, TimeSpan.TicksPerHour)) / TimeSpan.TicksPerHour;
                case "minute": return (long)(Trunc(b, TimeSpan.TicksPerMinute) - Trunc(a, TimeSpan.TicksPerMinute)) / TimeSpan.TicksPerMinute;
                case "second": return (long)(Trunc(b, TimeSpan.TicksPerSecond) - Trunc(a, TimeSpan.TicksPerSecond)) / TimeSpan.TicksPerSecond;
                case "millisecond": return (long)(b - a).TotalMilliseconds;
                default: return (b.Date - a.Date).Days;
            }
        }

        private static long Trunc(DateTime d, long unit)
        {
            return d.Ticks - d.Ticks % unit;
        }

        private static long DatePart(string part, DateTime d)
        {
            switch (Part(part))
            {
                case "year": return d.Year;
                case "quarter": return (d.Month - 1) / 3 + 1;
                case "month": return d.Month;
                case "dayofyear": return d.DayOfYear;
                // Weeks and weekdays always start on Sunday here, as under SQL Server's us_english
                // default. This code reads no DATEFIRST setting.
                case "week": return (d.DayOfYear - 1 + (int)new DateTime(d.Year, 1, 1).DayOfWeek) / 7 + 1;
                case "weekday": return (int)d.DayOfWeek + 1;
                case "hour": return d.Hour;
                case "minute": return d.Minute;
                case "second": return d.Second;
                case "millisecond": return d.Millisecond;
                default: return d.Day;
            }
        }

        private static string BaseType(string type, out int? length)
        {
            length = null;
            type = type.ToLowerInvariant().Trim().Replace(" float", "");
            int open = type.IndexOf('(');
            if (open < 0) return type;
            string arg = type.Substring(open + 1).TrimEnd(')').Split(',')[0].Trim();
            if (int.TryParse(arg, out int n)) length = n;
            return type.Substring(0, open).Trim();
        }

        /// <summary>CONVERT(type, value, style) and CAST, on SQLite values.</summary>
        internal static object Convert(string type, object value, int? style)
        {
            if (value == null || value == DBNull.Value) return value;
            switch (BaseType(type, out int? length))
            {
                case "datetime": case "smalldatetime": case "datetime2":
                    // Milliseconds are kept exactly. SQL Server rounds datetime to steps of about
                    // 3 ms and smalldatetime to the minute.
                    return Date(value).ToString(DateFormat, Inv);
                case "date":
                    return Date(value).ToString("yyyy-MM-dd", Inv);
                case "int": case "bigint": case "smallint": case "tinyint":
                    // The result is not range-checked: 300 converted to tinyint stays 300 here,
                    // where SQL Server reports an arithmetic overflow.
                    if (value is string si && si.Trim() != "") return long.Parse(si.Trim(), Inv);
                    return (long)Math.Truncate(Number(value));
                case "decimal": case "numeric": case "money": case "smallmoney": case "float": case "real":
                    // No precision or scale is applied: CONVERT(decimal(5,2), 1.005) keeps 1.005
                    // here, where SQL Server rounds it to 1.01.
                    return Number(value);
                case "bit":
                    // Any text other than 1 or true gives 0 here, even '2'. SQL Server gives 1 for
                    // that and fails on words other than true or false.
                    if (value is string sb) return sb.Trim() == "1" || sb.Trim().Equals("true", StringComparison.OrdinalIgnoreCase) ? 1L : 0L;
                    return Number(value) != 0 ? 1L : 0L;
                case "varchar": case "nvarchar": case "char": case "nchar": case "text": case "ntext":
                    // Every double, and so every float, decimal and money value, gets two
                    // decimals: 1.5 becomes 1.50, where SQL Server gives 1.5 for a float.
                    string s;
                    if (style != null && value is string sd && DateTime.TryParse(sd, Inv, DateTimeStyles.None, out DateTime d))
                        s = d.ToString(DateStyle(style.Value), Inv);
                    else if (value is double dv) s = dv.ToString("0.00", Inv);
                    else s = System.Convert.ToString(value, Inv);
                    // The length of varchar(max) is not a number, so such text is cut to 30
                    // characters here. SQL Server keeps all of it.
                    int max = length ?? 30;
                    return s.Length > max ? s.Substring(0, max) : s;
                default:
                    return value;
            }
        }

        private static string DateStyle(int style)
        {
            switch (style)
            {
                case 23: return "yyyy-MM-dd";
                case 102: return "yyyy.MM.dd";
                case 108: case 8: return "HH:mm:ss";
                case 111: return "yyyy/MM/dd";
                case 112: return "yyyyMMdd";
                case 121: case 21: return DateFormat;
                case 120: case 20: return "yyyy-MM-dd HH:mm:ss";
                // Styles not listed here, such as 101 or 103, fall to this form. SQL Server
                // formats each style its own way and rejects unknown style numbers.
                default: return "MMM d yyyy h:mmtt";
            }
        }

        /// <summary>A .NET value as SQLite stores it.</summary>
        internal static object ToDb(object value)
        {
            switch (value)
            {
                case null: return DBNull.Value;
                case bool b: return b ? 1L : 0L;
                case DateTime d: return d.ToString(DateFormat, Inv);
                // A decimal becomes a double, so digits beyond about 15 significant ones are lost.
                // SQL Server keeps up to 38.
                case decimal m: return (double)m;
                case float f: return (double)f;
                case double _: case string _: case byte[] _: case DBNull _: return value;
                case char c: return c.ToString();
                case Guid g: return g.ToString();
                case Enum e: return System.Convert.ToInt64(e);
                default: return System.Convert.ToInt64(value, Inv);
            }
        }

        internal static Type ClrType(string type)
        {
            switch (BaseType(type, out _))
            {
                case "int": case "integer": case "smallint": case "tinyint": return typeof(int);
                case "bigint": return typeof(long);
                case "decimal": case "numeric": case "money": case "smallmoney": return typeof(decimal);
                case "float": case "real": return typeof(double);
                case "bit": return typeof(bool);
                case "datetime": case "date": case "smalldatetime": case "datetime2": return typeof(DateTime);
                case "image": case "varbinary": case "binary": return typeof(byte[]);
                default: return typeof(string);
            }
        }

        /// <summary>A SQLite value as SQL Server returns it for the declared type.</summary>
        internal static object FromDb(object value, string type)
        {
            if (value == null || value == DBNull.Value) return DBNull.Value;
            Type clr = type == null ? null : ClrType(type);
            if (clr == null) return value is long l && l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : value;
            if (clr == typeof(string)) return value is double dv ? dv.ToString(Inv) : System.Convert.ToString(value, Inv);
            if (clr == typeof(DateTime)) return Date(value);
            if (clr == typeof(bool)) return value is string s ? s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) : Number(value) != 0;
            if (clr == typeof(byte[])) return value as byte[] ?? Text.Encoding.UTF8.GetBytes(value.ToString());
            if (clr == typeof(decimal)) return value is string sd ? decimal.Parse(sd.Trim(), Inv) : System.Convert.ToDecimal(value, Inv);
            if (value is string sn) return System.Convert.ChangeType(double.Parse(sn.Trim(), Inv), clr, Inv);
            return System.Convert.ChangeType(value, clr, Inv);
        }
    }
}
