/*
 * Pub.Common.XDbHelper: builds the input and output parameters that the DA classes hand to
 * CommonSql.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Pub.Common
{
    public class XDbHelper
    {
        public static SqlParameter MakeInParam(string name, SqlDbType type, int size, object value)
        {
            // A size of 0 or less picks the constructor without a size, so Size keeps its default.
            SqlParameter p = size > 0 ? new SqlParameter(name, type, size) : new SqlParameter(name, type);
            // Null becomes DBNull.Value, because ADO.NET sends a null Value as no value supplied
            // rather than SQL NULL.
            p.Value = value ?? DBNull.Value;
            return p;
        }

        public static SqlParameter MakeOutParam(string name, SqlDbType type, int size)
        {
            SqlParameter p = size > 0 ? new SqlParameter(name, type, size) : new SqlParameter(name, type);
            // No Value is set here; the caller reads Value once the command has run, as
            // RunProReturnString does by index.
            p.Direction = ParameterDirection.Output;
            return p;
        }
    }
}
