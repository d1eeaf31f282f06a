// Stands in for System.Data.SqlServerCe.SqlCeCommand (SQL Server Compact): hands the work to a SQLite command,
// writing SQL Compact's "SELECT TOP n ..." as SQLite's "SELECT ... LIMIT n".
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeCommand : DbCommand
    {
        /// <summary>
        /// Only text that starts with SELECT TOP is rewritten, and trailing spaces and semicolons
        /// are dropped: "SELECT TOP (5) * FROM T;" becomes "SELECT * FROM T LIMIT 5", while a TOP
        /// inside a subquery stays as written.
        /// </summary>
        private static readonly Regex Top = new Regex(@"^\s*SELECT\s+TOP\s*\(?\s*(\d+)\s*\)?\s+(.*?)[\s;]*$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);

        private readonly SqliteCommand _inner;
        private SqlCeConnection _connection;
        private string _commandText;

        /// <summary>
        /// Unlike SQL Server Compact, this stub offers no public constructor, so commands come only
        /// from the connection's CreateCommand.
        /// </summary>
        internal SqlCeCommand(SqlCeConnection connection)
        {
            _connection = connection;
            _inner = connection.Inner.CreateCommand();
        }

        public override string CommandText
        {
            get => _commandText;
            set
            {
                _commandText = value;
                _inner.CommandText = value == null ? null : Top.Replace(value, "SELECT $2 LIMIT $1");
            }
        }

        public override int CommandTimeout { get => _inner.CommandTimeout; set => _inner.CommandTimeout = value; }
        public override CommandType CommandType { get => _inner.CommandType; set => _inner.CommandType = value; }
        public override bool DesignTimeVisible { get => _inner.DesignTimeVisible; set => _inner.DesignTimeVisible = value; }
        public override UpdateRowSource UpdatedRowSource { get => _inner.UpdatedRowSource; set => _inner.UpdatedRowSource = value; }
        protected override DbParameterCollection DbParameterCollection => _inner.Parameters;
        protected override DbTransaction DbTransaction { get => _inner.Transaction; set => _inner.Transaction = (SqliteTransaction)value; }

        protected override DbConnection DbConnection
        {
            get => _connection;
            set
            {
                _connection = (SqlCeConnection)value;
                _inner.Connection = _connection?.Inner;
            }
        }

        public override void Cancel() => _inner.Cancel();
        public override void Prepare() => _inner.Prepare();
        public override int ExecuteNonQuery() => _inner.ExecuteNonQuery();
        public override object ExecuteScalar() => _inner.ExecuteScalar();
        protected override DbParameter CreateDbParameter() => _inner.CreateParameter();
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => _inner.ExecuteReader(behavior);

        protected override void Dispose(bool disposing)
        {
            if (disposing) _inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
