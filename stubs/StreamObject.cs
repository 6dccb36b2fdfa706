// Replacement of the framework's data layer (Dot.StreamObject), written from the screen's calls:
// entities mapped by AttributeMapping, criteria, conditions and plain queries over PostgreSQL
// through Npgsql. Values always travel as parameters.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Npgsql;

namespace Dot.StreamObject
{
    public class EntityObject
    {
        public bool Verified { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class AttributeMapping : Attribute
    {
        public string TableName { get; set; } = "";
        public string ColumnName { get; set; } = "";
        public string Name { get { return ColumnName; } }

        /// <summary>The mapped properties of an entity type, in declaration order.</summary>
        internal static List<KeyValuePair<PropertyInfo, AttributeMapping>> Of(Type type)
        {
            return type.GetProperties()
                .Select(p => new KeyValuePair<PropertyInfo, AttributeMapping>(p, p.GetCustomAttribute<AttributeMapping>()))
                .Where(p => p.Value != null).ToList();
        }
    }

    /// <summary>
    /// One database context. Writeable: the first use opens a connection and a transaction kept
    /// until Commit, RollBack or Close; otherwise each call opens and closes its own connection.
    /// </summary>
    public class StreamContext
    {
        private static readonly Dictionary<string, List<string>> PrimaryKeys = new Dictionary<string, List<string>>();
        private readonly string _ConnectionString;
        private readonly Dictionary<string, object> _Parameters = new Dictionary<string, object>();
        private NpgsqlConnection _Connection;
        private NpgsqlTransaction _Transaction;

        public bool Writeable { get; set; }

        public StreamContext(string dbName)
        {
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[dbName];
            if (settings == null)
            {
                throw new ConfigurationErrorsException("No connection string named '" + dbName + "'");
            }
            _ConnectionString = settings.ConnectionString;
        }

        /// <summary>Leaves a value with this context and returns the name a command text uses for it.</summary>
        public string Parameter(object value)
        {
            string name = "@zz" + _Parameters.Count;
            _Parameters[name] = value ?? DBNull.Value;
            return name;
        }

        /// <summary>A TABLE.COLUMN name as quoted identifiers, folded to lower case as PostgreSQL folds them.</summary>
        public static string Quote(string column)
        {
            return string.Join(".", column.Split('.').Select(p => "\"" + p.Trim().ToLowerInvariant().Replace("\"", "\"\"") + "\""));
        }

        /// <summary>Runs a command; the parameters its text names are bound. Rows are read whole.</summary>
        internal List<object[]> Query(string sql, int top = 0)
        {
            List<object[]> rows = new List<object[]>();
            Run(sql, command =>
            {
                using (IDataReader reader = command.ExecuteReader())
                {
                    while ((top <= 0 || rows.Count < top) && reader.Read())
                    {
                        object[] row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row.Select(v => v is DBNull ? null : v).ToArray());
                    }
                }
            });
            return rows;
        }

        internal void Execute(string sql)
        {
            Run(sql, command => command.ExecuteNonQuery());
        }

        private void Run(string sql, Action<NpgsqlCommand> action)
        {
            NpgsqlConnection connection = _Connection;
            if (connection == null)
            {
                connection = new NpgsqlConnection(_ConnectionString);
                connection.Open();
                if (Writeable)
                {
                    _Connection = connection;
                    _Transaction = connection.BeginTransaction();
                }
            }
            try
            {
                using (NpgsqlCommand command = new NpgsqlCommand(sql, connection, _Transaction))
                {
                    foreach (Match m in Regex.Matches(sql, @"@zz\d+\b"))
                    {
                        if (!command.Parameters.Contains(m.Value))
                        {
                            command.Parameters.AddWithValue(m.Value, _Parameters[m.Value]);
                        }
                    }
                    action(command);
                }
            }
            finally
            {
                if (connection != _Connection)
                {
                    connection.Close();
                }
            }
        }

        public void Commit()
        {
            if (_Transaction != null)
            {
                _Transaction.Commit();
            }
            Close();
        }

        public void RollBack()
        {
            if (_Transaction != null)
            {
                _Transaction.Rollback();
            }
            Close();
        }

        /// <summary>Ends the connection; an open transaction is rolled back.</summary>
        public void Close()
        {
            if (_Connection != null)
            {
                _Connection.Close();
            }
            _Connection = null;
            _Transaction = null;
        }

        public List<EntityObject> RetrieveEntitys(CriteriaRetrieve criteria)
        {
            return Retrieve(criteria.EntityType, criteria.ToSql(this), criteria.Top);
        }

        public List<T> RetrieveEntitys<T>(CriteriaRetrieve criteria) where T : EntityObject
        {
            return RetrieveEntitys(criteria).Cast<T>().ToList();
        }

        public EntityObject RetrieveEntity(CriteriaRetrieve criteria)
        {
            return Retrieve(criteria.EntityType, criteria.ToSql(this), 1).FirstOrDefault();
        }

        /// <summary>Loads the row whose primary key the entity holds; Verified tells whether it was found.</summary>
        public void RetrieveEntity(EntityObject entity)
        {
            var mappings = AttributeMapping.Of(entity.GetType());
            string sql = SelectFrom(mappings) + " WHERE " + KeyClause(entity, mappings);
            List<object[]> rows = Query(sql, 1);
            entity.Verified = rows.Count > 0;
            if (entity.Verified)
            {
                Fill(entity, mappings, rows[0]);
            }
        }

        /// <summary>Inserts an entity that is not Verified, else updates its row by key.</summary>
        public void SaveChanges(EntityObject entity)
        {
            var mappings = AttributeMapping.Of(entity.GetType());
            string table = Quote(mappings[0].Value.TableName);
            if (!entity.Verified)
            {
                Execute("INSERT INTO " + table + " (" + string.Join(", ", mappings.Select(m => Quote(m.Value.ColumnName)))
                    + ") VALUES (" + string.Join(", ", mappings.Select(m => Parameter(Value(entity, m.Key)))) + ")");
                entity.Verified = true;
            }
            else
            {
                Execute("UPDATE " + table + " SET " + string.Join(", ", mappings.Select(m => Quote(m.Value.ColumnName) + " = " + Parameter(Value(entity, m.Key))))
                    + " WHERE " + KeyClause(entity, mappings));
            }
        }

        public void DeleteEntity(EntityObject entity)
        {
            var mappings = AttributeMapping.Of(entity.GetType());
            Execute("DELETE FROM " + Quote(mappings[0].Value.TableName) + " WHERE " + KeyClause(entity, mappings));
        }

        /// <summary>The primary key columns of a table, upper case, from the database catalog.</summary>
        public List<string> PrimaryKey(string table)
        {
            lock (PrimaryKeys)
            {
                List<string> columns;
                if (!PrimaryKeys.TryGetValue(table.ToUpperInvariant(), out columns))
                {
                    columns = Query("SELECT upper(k.column_name) FROM information_schema.table_constraints t"
                        + " JOIN information_schema.key_column_usage k ON k.constraint_name = t.constraint_name AND k.table_name = t.table_name"
                        + " WHERE t.constraint_type = 'PRIMARY KEY' AND t.table_name = lower(" + Parameter(table) + ")")
                        .Select(r => (string)r[0]).ToList();
                    PrimaryKeys[table.ToUpperInvariant()] = columns;
                }
                return columns;
            }
        }

        private string KeyClause(EntityObject entity, List<KeyValuePair<PropertyInfo, AttributeMapping>> mappings)
        {
            List<string> key = PrimaryKey(mappings[0].Value.TableName);
            return string.Join(" AND ", mappings.Where(m => key.Contains(m.Value.ColumnName.ToUpperInvariant()))
                .Select(m => Quote(m.Value.ColumnName) + " = " + Parameter(Value(entity, m.Key))));
        }

        /// <summary>A property's value for the database: DateTime.MinValue is NULL.</summary>
        private static object Value(EntityObject entity, PropertyInfo property)
        {
            object value = property.GetValue(entity);
            return value is DateTime && (DateTime)value == DateTime.MinValue ? null : value;
        }

        private List<EntityObject> Retrieve(Type type, string whereAndOrder, int top)
        {
            var mappings = AttributeMapping.Of(type);
            string sql = SelectFrom(mappings) + whereAndOrder + (top > 0 ? " LIMIT " + top : "");
            List<EntityObject> result = new List<EntityObject>();
            foreach (object[] row in Query(sql))
            {
                EntityObject entity = (EntityObject)Activator.CreateInstance(type);
                Fill(entity, mappings, row);
                entity.Verified = true;
                result.Add(entity);
            }
            return result;
        }

        private static string SelectFrom(List<KeyValuePair<PropertyInfo, AttributeMapping>> mappings)
        {
            return "SELECT " + string.Join(", ", mappings.Select(m => Quote(m.Value.ColumnName))) + " FROM " + Quote(mappings[0].Value.TableName);
        }

        /// <summary>Sets the mapped properties from a row; a NULL leaves the property as it was.</summary>
        private static void Fill(EntityObject entity, List<KeyValuePair<PropertyInfo, AttributeMapping>> mappings, object[] row)
        {
            for (int i = 0; i < mappings.Count; i++)
            {
                if (row[i] != null)
                {
                    mappings[i].Key.SetValue(entity, Convert.ChangeType(row[i], mappings[i].Key.PropertyType));
                }
            }
        }
    }

    /// <summary>A SELECT of an entity type's mapped columns.</summary>
    public class CriteriaRetrieve
    {
        private readonly List<Condition> _Conditions = new List<Condition>();
        private readonly List<string> _OrderBy = new List<string>();

        public Type EntityType { get; private set; }
        /// <summary>Rows read at most; 0 reads all.</summary>
        public int Top { get; set; }

        public CriteriaRetrieve(Type entityType)
        {
            EntityType = entityType;
        }

        public Condition NewCondition()
        {
            Condition condition = new Condition();
            _Conditions.Add(condition);
            return condition;
        }

        public void OrderBy(string column, bool ascending)
        {
            _OrderBy.Add(StreamContext.Quote(column) + (ascending ? " ASC" : " DESC"));
        }

        /// <summary>The WHERE and ORDER BY clauses, values left with the context.</summary>
        internal string ToSql(StreamContext context)
        {
            string where = string.Join(" AND ", _Conditions.Select(c => c.ToSql(context)).Where(s => s != ""));
            return (where != "" ? " WHERE " + where : "") + (_OrderBy.Count > 0 ? " ORDER BY " + string.Join(", ", _OrderBy) : "");
        }
    }

    /// <summary>
    /// Terms joined by AND; its sub-conditions are joined by OR into one group that is ANDed with
    /// the terms. A column may be TABLE.COLUMN; an empty column adds nothing.
    /// </summary>
    public class Condition
    {
        private readonly List<Func<StreamContext, string>> _Terms = new List<Func<StreamContext, string>>();
        private readonly List<Condition> _SubConditions = new List<Condition>();

        public void Equals(string column, object value) { Add(column, "=", value); }
        public void GreaterThan(string column, object value) { Add(column, ">", value); }
        public void LessThan(string column, object value) { Add(column, "<", value); }

        /// <summary>The column contains the text, case-insensitively.</summary>
        public void Expression(string column, string text)
        {
            if (string.IsNullOrEmpty(column)) return;
            string pattern = "%" + Regex.Replace(text ?? "", @"[\\%_]", @"\$0") + "%";
            _Terms.Add(c => "CAST(" + StreamContext.Quote(column) + " AS TEXT) ILIKE " + c.Parameter(pattern));
        }

        public Condition NewCondition()
        {
            Condition condition = new Condition();
            _SubConditions.Add(condition);
            return condition;
        }

        private void Add(string column, string op, object value)
        {
            if (string.IsNullOrEmpty(column)) return;
            _Terms.Add(c => StreamContext.Quote(column) + " " + op + " " + c.Parameter(value));
        }

        internal string ToSql(StreamContext context)
        {
            List<string> parts = _Terms.Select(t => t(context)).ToList();
            List<string> any = _SubConditions.Select(s => s.ToSql(context)).Where(s => s != "").ToList();
            if (any.Count > 0)
            {
                parts.Add("(" + string.Join(" OR ", any) + ")");
            }
            return parts.Count == 0 ? "" : "(" + string.Join(" AND ", parts) + ")";
        }
    }

    /// <summary>A query read row by row; the parameters that its text names are bound from the context.</summary>
    public class QueryRows
    {
        private readonly StreamContext _Context;
        private List<object[]> _Rows = new List<object[]>();
        private int _Position;

        public string CommandText { get; set; } = "";
        /// <summary>Rows read at most; 0 reads all.</summary>
        public int Top { get; set; }

        public QueryRows(StreamContext context)
        {
            _Context = context;
        }

        public void Open()
        {
            _Rows = _Context.Query(CommandText, Top);
            _Position = 0;
        }

        public bool EOF { get { return _Position >= _Rows.Count; } }

        public object this[int index] { get { return _Rows[_Position][index]; } }

        public void MoveNext() { _Position++; }

        public void Close() { _Rows = new List<object[]>(); }
    }
}
