// Stand-in for an Entity Framework (System.Data.Entity) provider for PostgreSQL, which no registry
// serves: a DbProviderFactory handing connections and commands on to Npgsql, its DbProviderServices
// and provider manifest, and an SQL generator for the command trees the model's calls produce
// (a filtered select with FirstOrDefault, an insert returning the store-generated key).
// It also works around a fault of the host: Mono's System.Data.Entity.dll lacks its embedded XSD schemas,
// which the EntityFramework 6 assembly holds under the same names.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Common.CommandTrees;
using System.Data.Metadata.Edm;
using System.Linq;
using System.Reflection;
using System.Xml;
using Npgsql;

namespace PayPal.MST.Stubs
{
    public sealed class NpgsqlEntityFactory : DbProviderFactory, IServiceProvider
    {
        public static readonly NpgsqlEntityFactory Instance = new NpgsqlEntityFactory();

        static NpgsqlEntityFactory()
        {
            Assembly ef6 = typeof(System.Data.Entity.DbContext).Assembly;
            AppDomain.CurrentDomain.ResourceResolve += (sender, args) =>
                ef6.GetManifestResourceNames().Contains(args.Name) ? ef6 : null;
        }

        public override DbConnection CreateConnection() { return NpgsqlFactory.Instance.CreateConnection(); }
        public override DbCommand CreateCommand() { return NpgsqlFactory.Instance.CreateCommand(); }
        public override DbParameter CreateParameter() { return NpgsqlFactory.Instance.CreateParameter(); }
        public override DbConnectionStringBuilder CreateConnectionStringBuilder() { return NpgsqlFactory.Instance.CreateConnectionStringBuilder(); }

        public object GetService(Type serviceType)
        {
            return serviceType == typeof(DbProviderServices) ? NpgsqlEntityServices.Instance : null;
        }
    }

    public sealed class NpgsqlEntityServices : DbProviderServices
    {
        public static readonly NpgsqlEntityServices Instance = new NpgsqlEntityServices();

        /// <summary>
        /// The token is always "15", whatever server the connection reaches. SqlClient's provider
        /// derives it from the connected server's version.
        /// </summary>
        protected override string GetDbProviderManifestToken(DbConnection connection) { return NpgsqlEntityManifest.Token; }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken) { return new NpgsqlEntityManifest(); }

        /// <summary>
        /// Only query and insert trees are translated here. Update, delete and function trees throw
        /// NotSupportedException, whereas a full provider's DbProviderServices translates them too.
        /// </summary>
        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            NpgsqlCommand command = new NpgsqlCommand();
            SqlGenerator generator = new SqlGenerator(command);
            if (commandTree is DbQueryCommandTree)
            {
                foreach (KeyValuePair<string, TypeUsage> parameter in commandTree.Parameters)
                    command.Parameters.Add(new NpgsqlParameter(parameter.Key, NpgsqlEntityManifest.DbTypeOf(parameter.Value)));
                command.CommandText = generator.Select(((DbQueryCommandTree)commandTree).Query);
            }
            else if (commandTree is DbInsertCommandTree)
                command.CommandText = generator.Insert((DbInsertCommandTree)commandTree);
            else
                throw new NotSupportedException(commandTree.GetType().Name);
            return CreateCommandDefinition(command);
        }
    }

    public sealed class NpgsqlEntityManifest : DbXmlEnabledProviderManifest
    {
        public const string Token = "15";

        /// <summary>
        /// The manifest declares only int4, int2, text and timestamp, and no functions. For any
        /// other primitive kind, GetStoreType throws KeyNotFoundException, and DbTypeOf gives
        /// DbType.String.
        /// </summary>
        private const string Xml =
            "<ProviderManifest Namespace='Npgsql' xmlns='http://schemas.microsoft.com/ado/2006/04/edm/providermanifest'><Types>" +
            "<Type Name='int4' PrimitiveTypeKind='Int32' /><Type Name='int2' PrimitiveTypeKind='Int16' />" +
            "<Type Name='text' PrimitiveTypeKind='String'><FacetDescriptions><MaxLength DefaultValue='1073741823' Constant='true' />" +
            "<Unicode DefaultValue='true' Constant='true' /><FixedLength DefaultValue='false' Constant='true' /></FacetDescriptions></Type>" +
            "<Type Name='timestamp' PrimitiveTypeKind='DateTime'><FacetDescriptions><Precision DefaultValue='6' Constant='true' /></FacetDescriptions></Type>" +
            "</Types><Functions /></ProviderManifest>";

        private static readonly Dictionary<PrimitiveTypeKind, string> StoreNames = new Dictionary<PrimitiveTypeKind, string>
        {
            { PrimitiveTypeKind.Int32, "int4" }, { PrimitiveTypeKind.Int16, "int2" },
            { PrimitiveTypeKind.String, "text" }, { PrimitiveTypeKind.DateTime, "timestamp" }
        };

        public NpgsqlEntityManifest() : base(XmlReader.Create(new System.IO.StringReader(Xml))) { }

        public static DbType DbTypeOf(TypeUsage type)
        {
            switch (((PrimitiveType)type.EdmType).PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.Int32: return DbType.Int32;
                case PrimitiveTypeKind.Int16: return DbType.Int16;
                case PrimitiveTypeKind.DateTime: return DbType.DateTime;
                default: return DbType.String;
            }
        }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            return Usage(PrimitiveType.GetEdmPrimitiveType(((PrimitiveType)storeType.EdmType).PrimitiveTypeKind));
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            return Usage(StoreTypeNameToStorePrimitiveType[StoreNames[((PrimitiveType)edmType.EdmType).PrimitiveTypeKind]]);
        }

        private static TypeUsage Usage(PrimitiveType type)
        {
            return type.PrimitiveTypeKind == PrimitiveTypeKind.String
                ? TypeUsage.CreateStringTypeUsage(type, true, false)
                : TypeUsage.CreateDefaultTypeUsage(type);
        }

        /// <summary>
        /// Every information type throws here. A full XML-enabled manifest returns the store schema
        /// definition and mapping from this method.
        /// </summary>
        protected override XmlReader GetDbInformation(string informationType)
        {
            throw new NotSupportedException(informationType);
        }
    }

    /// <summary>Turns the command trees into PostgreSQL, every value passed as a parameter.</summary>
    internal sealed class SqlGenerator
    {
        private readonly NpgsqlCommand command;

        public SqlGenerator(NpgsqlCommand command)
        {
            this.command = command;
        }

        public string Insert(DbInsertCommandTree tree)
        {
            List<DbSetClause> clauses = tree.SetClauses.Cast<DbSetClause>().ToList();
            string sql = "INSERT INTO " + Table((DbScanExpression)tree.Target.Expression)
                + " (" + string.Join(", ", clauses.Select(c => Quote(((DbPropertyExpression)c.Property).Property.Name)))
                + ") VALUES (" + string.Join(", ", clauses.Select(c => Expression(c.Value))) + ")";
            if (tree.Returning != null)
                sql += " RETURNING " + string.Join(", ", ((DbNewInstanceExpression)tree.Returning).Arguments
                    .Select(a => Quote(((DbPropertyExpression)a).Property.Name)));
            return sql;
        }

        /// <summary>
        /// Only scan, filter, project and limit are handled, and Expression handles only a few
        /// kinds with only equality as a comparison. Sorting, joins and other comparisons throw
        /// NotSupportedException, unlike a full provider's SQL generator.
        /// </summary>
        public string Select(DbExpression e)
        {
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Scan:
                    return "SELECT * FROM " + Table((DbScanExpression)e);
                case DbExpressionKind.Filter:
                    DbFilterExpression filter = (DbFilterExpression)e;
                    return "SELECT * FROM " + From(filter.Input) + " WHERE " + Expression(filter.Predicate);
                case DbExpressionKind.Project:
                    DbProjectExpression project = (DbProjectExpression)e;
                    return "SELECT " + Columns(project.Projection) + " FROM " + From(project.Input);
                case DbExpressionKind.Limit:
                    DbLimitExpression limit = (DbLimitExpression)e;
                    return "SELECT * FROM (" + Select(limit.Argument) + ") AS " + Quote("Limit") + " LIMIT " + Expression(limit.Limit);
                default:
                    throw new NotSupportedException(e.ExpressionKind.ToString());
            }
        }

        private string From(DbExpressionBinding binding)
        {
            DbScanExpression scan = binding.Expression as DbScanExpression;
            return (scan != null ? Table(scan) : "(" + Select(binding.Expression) + ")") + " AS " + Quote(binding.VariableName);
        }

        private string Columns(DbExpression projection)
        {
            DbNewInstanceExpression row = projection as DbNewInstanceExpression;
            if (row == null)
                return Expression(projection);
            IList<EdmProperty> names = ((RowType)row.ResultType.EdmType).Properties;
            return string.Join(", ", row.Arguments.Select((a, i) => Expression(a) + " AS " + Quote(names[i].Name)));
        }

        private string Expression(DbExpression e)
        {
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Property:
                    DbPropertyExpression property = (DbPropertyExpression)e;
                    return Expression(property.Instance) + "." + Quote(property.Property.Name);
                case DbExpressionKind.VariableReference:
                    return Quote(((DbVariableReferenceExpression)e).VariableName);
                case DbExpressionKind.ParameterReference:
                    return "@" + ((DbParameterReferenceExpression)e).ParameterName;
                case DbExpressionKind.Constant:
                    string name = "@c" + command.Parameters.Count;
                    command.Parameters.AddWithValue(name, ((DbConstantExpression)e).Value);
                    return name;
                case DbExpressionKind.Null:
                    return "NULL";
                case DbExpressionKind.IsNull:
                    return "(" + Expression(((DbIsNullExpression)e).Argument) + " IS NULL)";
                case DbExpressionKind.Not:
                    return "(NOT " + Expression(((DbNotExpression)e).Argument) + ")";
                case DbExpressionKind.And:
                case DbExpressionKind.Or:
                    DbBinaryExpression logical = (DbBinaryExpression)e;
                    return "(" + Expression(logical.Left) + (e.ExpressionKind == DbExpressionKind.And ? " AND " : " OR ") + Expression(logical.Right) + ")";
                case DbExpressionKind.Equals:
                    DbComparisonExpression comparison = (DbComparisonExpression)e;
                    return "(" + Expression(comparison.Left) + " = " + Expression(comparison.Right) + ")";
                default:
                    throw new NotSupportedException(e.ExpressionKind.ToString());
            }
        }

        private static string Table(DbScanExpression scan)
        {
            EntitySetBase set = scan.Target;
            MetadataProperty schema = set.MetadataProperties.FirstOrDefault(p => p.Name == "Schema");
            MetadataProperty table = set.MetadataProperties.FirstOrDefault(p => p.Name == "Table");
            string tableName = table != null && table.Value != null ? (string)table.Value : set.Name;
            return (schema != null && schema.Value != null ? Quote((string)schema.Value) + "." : "") + Quote(tableName);
        }

        private static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }
    }
}
