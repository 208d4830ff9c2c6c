// Stand-in: no Entity Framework 6 provider for PostgreSQL can be had here, so this small one lets
// the web service keep its data in PostgreSQL. It hands the work to the Npgsql ADO.NET package and
// writes SQL only for the command trees that this program's queries, lazy loading and SaveChanges
// produce. Values always travel as parameters.
using Npgsql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Linq;
using System.Xml;

namespace NpgsqlEF6
{
    /// <summary>
    /// The provider services registered for the invariant name "Npgsql".
    /// </summary>
    public class NpgsqlServices : DbProviderServices
    {
        public static readonly NpgsqlServices Instance = new NpgsqlServices();

        /// <summary>
        /// The connection is not consulted and the token is always "15", whereas the Npgsql
        /// package's provider reads the server's version from the connection.
        /// </summary>
        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return "15";
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return new NpgsqlManifest();
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var command = new NpgsqlCommand();
            command.CommandText = new SqlGenerator(command).Generate(commandTree);
            return CreateCommandDefinition(command);
        }
    }

    /// <summary>
    /// Maps the model's types to the store types of ProviderManifest.xml and back.
    /// </summary>
    public class NpgsqlManifest : DbXmlEnabledProviderManifest
    {
        public NpgsqlManifest()
            : base(XmlReader.Create(typeof(NpgsqlManifest).Assembly.GetManifestResourceStream("ProviderManifest.xml")))
        { }

        /// <summary>
        /// Every kind of information throws here, whereas the package's manifest returns schema XML
        /// for the store schema definition and mapping.
        /// </summary>
        protected override XmlReader GetDbInformation(string informationType)
        {
            throw new NotSupportedException(informationType);
        }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            var kind = ((PrimitiveType)storeType.EdmType).PrimitiveTypeKind;
            return TypeUsage.CreateDefaultTypeUsage(PrimitiveType.GetEdmPrimitiveType(kind));
        }

        /// <summary>
        /// Types map by primitive kind alone. Facets such as length, precision and scale are
        /// dropped, and the first store type of that kind is taken, whereas the package's manifest
        /// keeps the facets and chooses by them.
        /// </summary>
        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            var kind = ((PrimitiveType)edmType.EdmType).PrimitiveTypeKind;
            return TypeUsage.CreateDefaultTypeUsage(GetStoreTypes().First(t => t.PrimitiveTypeKind == kind));
        }
    }

    /// <summary>
    /// Writes PostgreSQL for a command tree. Every relational input becomes a sub-select whose
    /// columns are named by their path in the input's row ("Extent1.Name" for a join), so a
    /// property chain down to a variable names one column of that variable's sub-select.
    /// </summary>
    class SqlGenerator
    {
        private static readonly Dictionary<DbExpressionKind, string> Operators = new Dictionary<DbExpressionKind, string>
        {
            { DbExpressionKind.And, " AND " }, { DbExpressionKind.Or, " OR " },
            { DbExpressionKind.Equals, " = " }, { DbExpressionKind.NotEquals, " <> " },
            { DbExpressionKind.LessThan, " < " }, { DbExpressionKind.LessThanOrEquals, " <= " },
            { DbExpressionKind.GreaterThan, " > " }, { DbExpressionKind.GreaterThanOrEquals, " >= " },
        };

        private readonly NpgsqlCommand command;

        public SqlGenerator(NpgsqlCommand command)
        {
            this.command = command;
        }

        public string Generate(DbCommandTree tree)
        {
            switch (tree)
            {
                case DbQueryCommandTree query:
                    foreach (var parameter in query.Parameters)
                    {
                        command.Parameters.Add(new NpgsqlParameter(parameter.Key, DbTypeOf(parameter.Value)));
                    }
                    return Select(query.Query);
                case DbInsertCommandTree insert:
                    var clauses = insert.SetClauses.Cast<DbSetClause>().ToList();
                    return "INSERT INTO " + Table(insert.Target)
                        + " (" + string.Join(", ", clauses.Select(c => Column(c.Property))) + ")"
                        + " VALUES (" + string.Join(", ", clauses.Select(c => Scalar(c.Value))) + ")"
                        + Returning(insert.Returning);
                case DbUpdateCommandTree update:
                    return "UPDATE " + Table(update.Target) + " SET "
                        + string.Join(", ", update.SetClauses.Cast<DbSetClause>().Select(c => Column(c.Property) + " = " + Scalar(c.Value)))
                        + " WHERE " + Scalar(update.Predicate) + Returning(update.Returning);
                case DbDeleteCommandTree delete:
                    return "DELETE FROM " + Table(delete.Target) + " WHERE " + Scalar(delete.Predicate);
            }
            throw new NotSupportedException(tree.CommandTreeKind.ToString());
        }

        /// <summary>
        /// Only scan, filter, project, limit and join inputs are written, and other kinds throw,
        /// whereas the package's generator also writes sorting, grouping, set operations and
        /// functions.
        /// </summary>
        private string Select(DbExpression expression)
        {
            switch (expression)
            {
                case DbScanExpression scan:
                    return "SELECT * FROM " + Quote(scan.Target.Schema) + "." + Quote(scan.Target.Table ?? scan.Target.Name);
                case DbFilterExpression filter:
                    return "SELECT * FROM " + From(filter.Input) + " WHERE " + Scalar(filter.Predicate);
                case DbProjectExpression project:
                    return "SELECT " + Columns(Flatten(project.Projection, null)) + " FROM " + From(project.Input);
                case DbLimitExpression limit:
                    return "SELECT * FROM (" + Select(limit.Argument) + ") AS \"Limit\" LIMIT " + Scalar(limit.Limit);
                case DbJoinExpression join:
                    var inputs = new[] { join.Left, join.Right };
                    var columns = inputs.SelectMany(b => Paths(b.VariableType).Select(p => (Path: b.VariableName + "." + p, Sql: Quote(b.VariableName) + "." + Quote(p))));
                    var kind = join.ExpressionKind == DbExpressionKind.LeftOuterJoin ? " LEFT JOIN " : " INNER JOIN ";
                    return "SELECT " + Columns(columns) + " FROM " + From(join.Left) + kind + From(join.Right) + " ON " + Scalar(join.JoinCondition);
            }
            throw new NotSupportedException(expression.ExpressionKind.ToString());
        }

        /// <summary>
        /// Only column references, parameters, constants, null, NOT, IS NULL, the six comparisons,
        /// AND and OR are written; the package's generator also handles arithmetic, LIKE, casts and
        /// function calls.
        /// </summary>
        private string Scalar(DbExpression expression)
        {
            switch (expression)
            {
                case DbPropertyExpression _:
                case DbVariableReferenceExpression _:
                    var reference = Reference(expression);
                    return Quote(reference.Variable) + "." + Quote(reference.Path);
                case DbParameterReferenceExpression parameter:
                    return "@" + parameter.ParameterName;
                case DbConstantExpression constant:
                    var added = command.Parameters.Add(new NpgsqlParameter("p" + command.Parameters.Count, DbTypeOf(constant.ResultType)) { Value = constant.Value });
                    return "@" + added.ParameterName;
                case DbNullExpression _:
                    return "NULL";
                case DbNotExpression not:
                    return "(NOT " + Scalar(not.Argument) + ")";
                case DbIsNullExpression isNull:
                    return "(" + Scalar(isNull.Argument) + " IS NULL)";
                case DbBinaryExpression binary when Operators.ContainsKey(binary.ExpressionKind):
                    return "(" + Scalar(binary.Left) + Operators[binary.ExpressionKind] + Scalar(binary.Right) + ")";
            }
            throw new NotSupportedException(expression.ExpressionKind.ToString());
        }

        /// <summary>
        /// The columns of a value: one for a scalar, one per member (nested members by their
        /// dotted path) for a row built here or reached through a variable.
        /// </summary>
        private IEnumerable<(string Path, string Sql)> Flatten(DbExpression expression, string path)
        {
            if (expression is DbNewInstanceExpression row)
            {
                var members = ((StructuralType)row.ResultType.EdmType).Members;
                return members.Zip(row.Arguments, (m, a) => Flatten(a, Dotted(path, m.Name))).SelectMany(c => c).ToList();
            }
            if (expression.ResultType.EdmType is StructuralType)
            {
                var reference = Reference(expression);
                return Paths(expression.ResultType).Select(p => (Dotted(path, p), Quote(reference.Variable) + "." + Quote(Dotted(reference.Path, p)))).ToList();
            }
            return new[] { (path, Scalar(expression)) };
        }

        private static IEnumerable<string> Paths(TypeUsage type)
        {
            return ((StructuralType)type.EdmType).Members.OfType<EdmProperty>().SelectMany(m => m.TypeUsage.EdmType is StructuralType
                ? Paths(m.TypeUsage).Select(p => m.Name + "." + p)
                : new[] { m.Name });
        }

        private static (string Variable, string Path) Reference(DbExpression expression)
        {
            if (expression is DbPropertyExpression property)
            {
                var inner = Reference(property.Instance);
                return (inner.Variable, Dotted(inner.Path, property.Property.Name));
            }
            return (((DbVariableReferenceExpression)expression).VariableName, null);
        }

        private string From(DbExpressionBinding binding)
        {
            return "(" + Select(binding.Expression) + ") AS " + Quote(binding.VariableName);
        }

        private static string Columns(IEnumerable<(string Path, string Sql)> columns)
        {
            return string.Join(", ", columns.Select(c => c.Sql + " AS " + Quote(c.Path)));
        }

        private static string Table(DbExpressionBinding target)
        {
            var set = ((DbScanExpression)target.Expression).Target;
            return Quote(set.Schema) + "." + Quote(set.Table ?? set.Name) + " AS " + Quote(target.VariableName);
        }

        private static string Column(DbExpression property)
        {
            return Quote(((DbPropertyExpression)property).Property.Name);
        }

        private string Returning(DbExpression returning)
        {
            return returning == null ? "" : " RETURNING " + Columns(Flatten(returning, null));
        }

        private static DbType DbTypeOf(TypeUsage type)
        {
            return (DbType)Enum.Parse(typeof(DbType), ((PrimitiveType)type.EdmType).PrimitiveTypeKind.ToString());
        }

        private static string Dotted(string path, string name)
        {
            return path == null ? name : path + "." + name;
        }

        private static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }
    }
}
