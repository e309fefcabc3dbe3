// Stand-in for the System.Data.SQLite library (its served package has only a Windows native part and
// fails under Mono on Linux): the members the program calls, handing on to Mono's Mono.Data.Sqlite.
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SQLite
{
    public class SQLiteConnection : DbConnection
    {
        internal readonly SqliteConnection Inner;

        public SQLiteConnection() : this(null)
        {
        }

        public SQLiteConnection(string connectionString)
        {
            Inner = new SqliteConnection(connectionString);
        }

        public override string ConnectionString { get => Inner.ConnectionString; set => Inner.ConnectionString = value; }

        public override string Database => Inner.Database;

        public override string DataSource => Inner.DataSource;

        public override string ServerVersion => Inner.ServerVersion;

        public override ConnectionState State => Inner.State;

        public override void ChangeDatabase(string databaseName) => Inner.ChangeDatabase(databaseName);

        public override void Open() => Inner.Open();

        public override void Close() => Inner.Close();

        public new SQLiteCommand CreateCommand() => new SQLiteCommand(this);

        protected override DbCommand CreateDbCommand() => CreateCommand();

        /// <summary>
        /// Gives Mono's SqliteTransaction, not an SQLiteTransaction as System.Data.SQLite does;
        /// SQLiteCommand's transaction setter casts to that Mono type, and the reader it executes
        /// is Mono's SqliteDataReader rather than an SQLiteDataReader.
        /// </summary>
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => Inner.BeginTransaction(isolationLevel);

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    public class SQLiteCommand : DbCommand
    {
        private readonly SqliteCommand Inner = new SqliteCommand();

        private SQLiteConnection Owner;

        public SQLiteCommand()
        {
            Parameters = new SQLiteParameterCollection(Inner.Parameters);
        }

        public SQLiteCommand(SQLiteConnection connection) : this()
        {
            DbConnection = connection;
        }

        public SQLiteCommand(string commandText, SQLiteConnection connection) : this(connection)
        {
            CommandText = commandText;
        }

        public override string CommandText { get => Inner.CommandText; set => Inner.CommandText = value; }

        public override int CommandTimeout { get => Inner.CommandTimeout; set => Inner.CommandTimeout = value; }

        public override CommandType CommandType { get => Inner.CommandType; set => Inner.CommandType = value; }

        public override bool DesignTimeVisible { get => Inner.DesignTimeVisible; set => Inner.DesignTimeVisible = value; }

        public override UpdateRowSource UpdatedRowSource { get => Inner.UpdatedRowSource; set => Inner.UpdatedRowSource = value; }

        public new SQLiteParameterCollection Parameters { get; }

        protected override DbParameterCollection DbParameterCollection => Parameters;

        protected override DbConnection DbConnection
        {
            get => Owner;
            set
            {
                Owner = (SQLiteConnection)value;
                Inner.Connection = Owner?.Inner;
            }
        }

        protected override DbTransaction DbTransaction { get => Inner.Transaction; set => Inner.Transaction = (SqliteTransaction)value; }

        public override void Cancel() => Inner.Cancel();

        public override int ExecuteNonQuery() => Inner.ExecuteNonQuery();

        public override object ExecuteScalar() => Inner.ExecuteScalar();

        public override void Prepare() => Inner.Prepare();

        protected override DbParameter CreateDbParameter() => new SQLiteParameter();

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => Inner.ExecuteReader(behavior);

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    public class SQLiteParameter : DbParameter
    {
        public SQLiteParameter()
        {
        }

        public SQLiteParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public override DbType DbType { get; set; } = DbType.Object;

        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;

        public override bool IsNullable { get; set; }

        public override string ParameterName { get; set; }

        public override string SourceColumn { get; set; }

        public override bool SourceColumnNullMapping { get; set; }

        public override object Value { get; set; }

        public override int Size { get; set; }

        public override void ResetDbType() => DbType = DbType.Object;
    }

    public class SQLiteParameterCollection : DbParameterCollection
    {
        private readonly SqliteParameterCollection Inner;

        internal SQLiteParameterCollection(SqliteParameterCollection inner)
        {
            Inner = inner;
        }

        /// <summary>
        /// Returns Mono's SqliteParameter typed as DbParameter, where System.Data.SQLite returns an
        /// SQLiteParameter.
        /// </summary>
        public DbParameter AddWithValue(string parameterName, object value) => Inner.AddWithValue(parameterName, value);

        private static SqliteParameter ToInner(object value)
        {
            if (value is SqliteParameter parameter)
            {
                return parameter;
            }
            DbParameter given = (DbParameter)value;
            // Only name and value are copied into a new Mono parameter, so DbType, Direction and
            // Size are dropped and later changes to the given parameter's Value never reach the
            // command; the System.Data.SQLite collection keeps the added parameter object itself.
            return new SqliteParameter(given.ParameterName, given.Value);
        }

        public override int Count => Inner.Count;

        public override object SyncRoot => Inner.SyncRoot;

        public override int Add(object value) => Inner.Add(ToInner(value));

        public override void AddRange(Array values)
        {
            foreach (object value in values)
            {
                Add(value);
            }
        }

        public override void Clear() => Inner.Clear();

        public override bool Contains(object value) => Inner.Contains(value);

        public override bool Contains(string value) => Inner.Contains(value);

        public override void CopyTo(Array array, int index) => Inner.CopyTo(array, index);

        public override Collections.IEnumerator GetEnumerator() => Inner.GetEnumerator();

        public override int IndexOf(object value) => Inner.IndexOf(value);

        public override int IndexOf(string parameterName) => Inner.IndexOf(parameterName);

        public override void Insert(int index, object value) => Inner.Insert(index, ToInner(value));

        public override void Remove(object value) => Inner.Remove(value);

        public override void RemoveAt(int index) => Inner.RemoveAt(index);

        public override void RemoveAt(string parameterName) => Inner.RemoveAt(parameterName);

        protected override DbParameter GetParameter(int index) => Inner[index];

        protected override DbParameter GetParameter(string parameterName) => Inner[parameterName];

        protected override void SetParameter(int index, DbParameter value) => Inner[index] = ToInner(value);

        protected override void SetParameter(string parameterName, DbParameter value) => Inner[parameterName] = ToInner(value);
    }
}
