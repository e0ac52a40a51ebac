// Stand-in EF6 provider for PostgreSQL (none is served for EF6 here): EF's SqlProviderServices makes the
// manifest and the T-SQL, which is rewritten for PostgreSQL and run on Npgsql. Needs NpgsqlEntityStandIn.sql.
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.SqlServer;
using System.Linq;
using Npgsql;

namespace NpgsqlEntityStandIn
{
    public sealed class NpgsqlServices : DbProviderServices
    {
        public static readonly NpgsqlServices Instance = new NpgsqlServices();
        static DbProviderServices Sql => SqlProviderServices.Instance;
        protected override string GetDbProviderManifestToken(DbConnection connection) => "2008";
        protected override DbProviderManifest GetDbProviderManifest(string manifestToken) => Sql.GetProviderManifest("2008");
        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
            => new Definition(Sql.CreateCommandDefinition(providerManifest, commandTree).CreateCommand());
    }

    /// <summary>Holds the rewritten text and the parameters; each command gets fresh NpgsqlParameter copies.</summary>
    sealed class Definition : DbCommandDefinition
    {
        readonly string _text;
        readonly DbParameter[] _parameters;
        readonly bool _function;

        public Definition(DbCommand tsql)
        {
            _text = SqlRewriter.Rewrite(tsql.CommandText);
            _parameters = tsql.Parameters.Cast<DbParameter>().ToArray();
            _function = tsql.CommandType == CommandType.StoredProcedure;
        }

        public override DbCommand CreateCommand()
        {
            var command = new NpgsqlCommand(_text);
            foreach (var p in _parameters)
                command.Parameters.Add(new NpgsqlParameter { ParameterName = p.ParameterName, DbType = p.DbType, Direction = p.Direction, Value = p.Value });
            return new Command(command, _function);
        }
    }
}
