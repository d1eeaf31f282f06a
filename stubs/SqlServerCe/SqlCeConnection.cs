// Stands in for System.Data.SqlServerCe.SqlCeConnection (SQL Server Compact): the .sdf file is a SQLite
// database, opened through Mono.Data.Sqlite; commands are SqlCeCommand, which rewrites SQL Compact's TOP n.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : DbConnection
    {
        private readonly SqliteConnection _inner = new SqliteConnection();
        private string _connectionString;
        private string _dataSource;

        public SqlCeConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        internal SqliteConnection Inner => _inner;

        // "Data Source = x.sdf;Max Database Size = 256;..." -> "Data Source=x.sdf;BinaryGUID=False" (Guids kept as text).
        public override string ConnectionString
        {
            get => _connectionString;
            set
            {
                // Every key but Data Source, such as a password or Max Database Size, is dropped
                // here, whereas SQL Server Compact would apply it.
                var given = new DbConnectionStringBuilder { ConnectionString = value };
                _dataSource = given.TryGetValue("Data Source", out var source) ? source.ToString() : "";
                var sqlite = new DbConnectionStringBuilder { ["Data Source"] = _dataSource, ["BinaryGUID"] = "False" };
                _inner.ConnectionString = sqlite.ConnectionString;
                _connectionString = value;
            }
        }

        public override string Database => _inner.Database;
        public override string DataSource => _dataSource;
        public override string ServerVersion => _inner.ServerVersion;
        public override ConnectionState State => _inner.State;

        public override void Open() => _inner.Open();
        public override void Close() => _inner.Close();
        public override void ChangeDatabase(string databaseName) => _inner.ChangeDatabase(databaseName);
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => _inner.BeginTransaction(isolationLevel);
        protected override DbCommand CreateDbCommand() => new SqlCeCommand(this);

        protected override void Dispose(bool disposing)
        {
            if (disposing) _inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
