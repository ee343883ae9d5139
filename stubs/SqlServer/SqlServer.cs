// Stand-in for SQL Server (which cannot run here): an ADO.NET provider that translates the T-SQL forms that the
// forms use (ISNULL, STUFF ... FOR XML PATH(''), PIVOT, LIKE) and hands the query to PostgreSQL through Npgsql.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;
using Npgsql;

namespace SqlServer
{
    public class SqlServerFactory : DbProviderFactory
    {
        /// <summary>
        /// Only CreateConnection is overridden, so CreateCommand and the other factory methods
        /// return the DbProviderFactory default of null, unlike SqlClientFactory.
        /// </summary>
        public static readonly SqlServerFactory Instance = new SqlServerFactory();

        public override DbConnection CreateConnection() { return new SqlServerConnection(); }
    }

    public class SqlServerConnection : DbConnection
    {
        internal NpgsqlConnection oInner = new NpgsqlConnection();

        public override string ConnectionString { get { return oInner.ConnectionString; } set { oInner.ConnectionString = value; } }
        public override string Database { get { return oInner.Database; } }
        public override string DataSource { get { return oInner.DataSource; } }
        public override string ServerVersion { get { return oInner.ServerVersion; } }
        public override ConnectionState State { get { return oInner.State; } }
        public override void ChangeDatabase(string sDatabase) { throw new NotSupportedException(); }
        public override void Close() { oInner.Close(); }
        public override void Open() { oInner.Open(); }
        protected override DbTransaction BeginDbTransaction(IsolationLevel eLevel) { throw new NotSupportedException(); }
        protected override DbCommand CreateDbCommand() { return new SqlServerCommand { Connection = this }; }
    }

    public class SqlServerCommand : DbCommand
    {
        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get; set; }
        protected override DbParameterCollection DbParameterCollection { get { throw new NotSupportedException(); } }
        protected override DbTransaction DbTransaction { get; set; }
        public override void Cancel() { }
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { throw new NotSupportedException(); }
        /// <summary>
        /// Throws here, while SqlCommand.ExecuteScalar returns the first column of the first row.
        /// </summary>
        public override object ExecuteScalar() { throw new NotSupportedException(); }

        public override int ExecuteNonQuery()
        {
            return new NpgsqlCommand(Translate(CommandText), ((SqlServerConnection)Connection).oInner).ExecuteNonQuery();
        }

        // Result column names come back upper case, as SQL Server gives them for the upper-case schema.
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior eBehavior)
        {
            // eBehavior is ignored and all rows are fetched before the reader is returned, whereas
            // SqlCommand streams rows and honours flags such as CloseConnection.
            DataTable oTable = new DataTable();
            new NpgsqlDataAdapter(Translate(CommandText), ((SqlServerConnection)Connection).oInner).Fill(oTable);
            foreach (DataColumn oColumn in oTable.Columns)
                oColumn.ColumnName = oColumn.ColumnName.ToUpperInvariant();
            return oTable.CreateDataReader();
        }

        public static string Translate(string sSql)
        {
            sSql = Regex.Replace(sSql, @"\bISNULL\(", "COALESCE(", RegexOptions.IgnoreCase);
            sSql = Regex.Replace(sSql, @"\bLIKE\s+'(?:[^']|'')*'", "$0 ESCAPE ''", RegexOptions.IgnoreCase);
            sSql = Regex.Replace(sSql, @"STUFF\(\(\s*SELECT\s+(DISTINCT\s+)?','\s*\+\s*(\S+)(.*?)FOR\s+XML\s+PATH\(''\)\)\s*,\s*1\s*,\s*1\s*,\s*''\)",
                "(SELECT STRING_AGG($1$2, ',')$3)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            Regex oPivot = new Regex(@"\)\s*(\w+)\s+PIVOT\s*\(\s*(\w+)\s*\(\s*(\w+)\s*\)\s*FOR\s+(\w+)\s+IN\s*\(([^)]*)\)\s*\)\s*AS\s+(\w+)", RegexOptions.IgnoreCase);
            for (Match oMatch = oPivot.Match(sSql); oMatch.Success; oMatch = oPivot.Match(sSql))
            {
                // the derived table ends at the match; walk back to its opening parenthesis
                int iOpen = oMatch.Index, iDepth = 0;
                for (; iOpen >= 0; iOpen--)
                {
                    if (sSql[iOpen] == ')') iDepth++;
                    if (sSql[iOpen] == '(' && --iDepth == 0) break;
                }
                string sDerived = sSql.Substring(iOpen, oMatch.Index + 1 - iOpen);
                string sList = Regex.Match(sDerived, @"^\(\s*SELECT\s+(.*?)\s+FROM\s", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups[1].Value;
                List<string> oOthers = sList.Split(',').Select(s => Regex.Match(s.Trim(), @"\w+$").Value)
                    .Where(s => !s.Equals(oMatch.Groups[3].Value, StringComparison.OrdinalIgnoreCase) && !s.Equals(oMatch.Groups[4].Value, StringComparison.OrdinalIgnoreCase)).ToList();
                IEnumerable<string> oPivoted = oMatch.Groups[5].Value.Split(',').Select(s => s.Trim())
                    .Select(s => oMatch.Groups[2].Value + "(CASE WHEN " + oMatch.Groups[4].Value + " = '" + s + "' THEN " + oMatch.Groups[3].Value + " END) AS " + s);
                string sOthers = string.Join(", ", oOthers);
                sSql = sSql.Substring(0, iOpen) + "(SELECT " + string.Join(", ", oOthers.Concat(oPivoted)) + " FROM " + sDerived + " " + oMatch.Groups[1].Value
                    + " GROUP BY " + sOthers + ") AS " + oMatch.Groups[6].Value + sSql.Substring(oMatch.Index + oMatch.Length);
            }
            return sSql;
        }
    }
}
