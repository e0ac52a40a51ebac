// Stand-in EF6 provider for PostgreSQL: the command EF runs. Its readers are buffered (BufferedReader); a
// function import's store function runs as SELECT fn(@args) and its result goes into the ReturnValue
// parameters, which Npgsql never fills.
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using Npgsql;

namespace NpgsqlEntityStandIn
{
    sealed class Command : DbCommand
    {
        readonly NpgsqlCommand _c;
        readonly bool _function;
        public Command(NpgsqlCommand command, bool function) { _c = command; _function = function; }
        public override string CommandText { get => _c.CommandText; set => _c.CommandText = value; }
        public override int CommandTimeout { get => _c.CommandTimeout; set => _c.CommandTimeout = value; }
        /// <summary>
        /// Setting CommandType is ignored here; the getter reports only the constructor's flag,
        /// while NpgsqlCommand keeps the value that is set.
        /// </summary>
        public override CommandType CommandType { get => _function ? CommandType.StoredProcedure : CommandType.Text; set { } }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get => _c.Connection; set => _c.Connection = (NpgsqlConnection)value; }
        protected override DbParameterCollection DbParameterCollection => _c.Parameters;
        protected override DbTransaction DbTransaction { get => _c.Transaction; set => _c.Transaction = (NpgsqlTransaction)value; }
        public override void Cancel() => _c.Cancel();
        /// <summary>
        /// Does nothing, where NpgsqlCommand.Prepare prepares the statement on the server.
        /// </summary>
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() => _c.CreateParameter();
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            if (!_function)
                return new BufferedReader(_c.ExecuteReader(behavior));
            CallFunction();
            return new DataTable().CreateDataReader();
        }

        public override int ExecuteNonQuery()
        {
            if (!_function)
                return _c.ExecuteNonQuery();
            CallFunction();
            return -1;
        }

        public override object ExecuteScalar() => _function ? CallFunction() : _c.ExecuteScalar();

        object CallFunction()
        {
            var inputs = _c.Parameters.Where(p => p.Direction == ParameterDirection.Input).ToList();
            using (var call = new NpgsqlCommand($"SELECT {_c.CommandText}({string.Join(", ", inputs.Select(p => "@" + p.ParameterName))})", _c.Connection, _c.Transaction))
            {
                foreach (var p in inputs)
                    call.Parameters.Add(new NpgsqlParameter(p.ParameterName, p.DbType) { Value = p.DbType == DbType.Boolean && p.Value is int i ? i != 0 : p.Value });
                var result = call.ExecuteScalar();
                foreach (var p in _c.Parameters.Where(p => p.Direction == ParameterDirection.ReturnValue))
                    p.Value = result;
                return result;
            }
        }
    }
}
