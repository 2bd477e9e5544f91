// Stand-in for CLDBCommon, the report system's working database library: only the members that
// ESPrinter calls, handing the work on to SQLite (SQLitePCLRaw, raw API).
using System;
using System.Collections.Generic;
using System.Globalization;
using SQLitePCL;

namespace CLDBCommon
{
    public enum ESDataTypes
    {
        ESText = 0,
        ESLong = 1,
        ESDouble = 2,
        ESDate = 3,
        esString = ESText,
        esInt = ESLong
    }

    /// <summary>
    /// Rows of values for the '?' placeholders, by position. Setting an index that the current row
    /// already holds starts a new row.
    /// </summary>
    public class cESParams
    {
        internal class Param
        {
            public string Name;
            public ESDataTypes Type;
            public object Value;
        }

        internal readonly List<SortedDictionary<int, Param>> Rows = new List<SortedDictionary<int, Param>>();

        public int count
        {
            get { return Rows.Count; }
        }

        public void Clear()
        {
            Rows.Clear();
        }

        void Set(int index, string name, ESDataTypes type, object value)
        {
            if (Rows.Count == 0 || Rows[Rows.Count - 1].ContainsKey(index))
                Rows.Add(new SortedDictionary<int, Param>());
            Rows[Rows.Count - 1][index] = new Param { Name = name, Type = type, Value = value };
        }

        public void SetInt(int index, string name, int value) { Set(index, name, ESDataTypes.ESLong, value); }
        public void SetText(int index, string name, string value) { Set(index, name, ESDataTypes.ESText, value); }
        public void SetDouble(int index, string name, double value) { Set(index, name, ESDataTypes.ESDouble, value); }
        public void SetDate(int index, string name, DateTime value) { Set(index, name, ESDataTypes.ESDate, value); }
        public void SetNull(int index, string name, ESDataTypes type) { Set(index, name, type, null); }
    }

    public interface IESRecordset : IDisposable
    {
        bool eof { get; }
        int rowCount { get; }
        int fieldCount { get; }
        void MoveNext();
        object get_fields(int index);
        string get_fieldName(int index);
        ESDataTypes get_fieldType(int index);
        int get_fieldsInt(int index);
        int get_fieldsInt(string name);
        double get_fieldsDouble(int index);
        double get_fieldsDouble(string name);
        string get_fieldsText(int index);
        string get_fieldsText(string name);
        string get_fieldsText(string name, string defaultValue);
        DateTime get_fieldsDate(int index);
    }

    public interface IDBAccessor
    {
        int affectedRows { get; }
        void ExecSql(ref string sql);
        void ExecSql(ref string sql, cESParams param);
        IESRecordset ExecQuery(string sql);
        IESRecordset ExecQuery(string sql, cESParams param);
        bool BeginTrans();
        void CommitTrans();
        void RollbackTrans();
        void InsertTable(string table, cESParams rec);
    }

    public class cDBAccessorCreator
    {
        /// <summary>A database file at path, or one in memory when path is null.</summary>
        public IDBAccessor CreateAccessor_Local(string name, string path)
        {
            return new SqliteAccessor(string.IsNullOrEmpty(path) ? ":memory:" : path);
        }
    }

    class SqliteAccessor : IDBAccessor
    {
        static SqliteAccessor()
        {
            Batteries_V2.Init();
        }

        readonly sqlite3 db;
        int changes;

        public SqliteAccessor(string path)
        {
            Check(raw.sqlite3_open(path, out db));
        }

        public int affectedRows
        {
            get { return changes; }
        }

        void Check(int rc)
        {
            if (rc != raw.SQLITE_OK && rc != raw.SQLITE_ROW && rc != raw.SQLITE_DONE)
                throw new Exception(db == null ? "sqlite error " + rc : raw.sqlite3_errmsg(db).utf8_to_string());
        }

        sqlite3_stmt Prepare(string sql)
        {
            sqlite3_stmt stmt;
            Check(raw.sqlite3_prepare_v2(db, sql, out stmt));
            return stmt;
        }

        static void Bind(sqlite3_stmt stmt, SortedDictionary<int, cESParams.Param> row)
        {
            raw.sqlite3_reset(stmt);
            raw.sqlite3_clear_bindings(stmt);
            if (row == null) return;
            foreach (KeyValuePair<int, cESParams.Param> p in row)
            {
                int i = p.Key + 1;
                object v = p.Value.Value;
                if (v == null) raw.sqlite3_bind_null(stmt, i);
                else if (v is int) raw.sqlite3_bind_int64(stmt, i, (int)v);
                else if (v is double) raw.sqlite3_bind_double(stmt, i, (double)v);
                else if (v is DateTime) raw.sqlite3_bind_text(stmt, i, ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
                else raw.sqlite3_bind_text(stmt, i, (string)v);
            }
        }

        public void ExecSql(ref string sql)
        {
            ExecSql(ref sql, null);
        }

        public void ExecSql(ref string sql, cESParams param)
        {
            changes = 0;
            if (string.IsNullOrWhiteSpace(sql)) return;
            sqlite3_stmt stmt = Prepare(sql);
            try
            {
                if (param == null || param.count == 0)
                    Run(stmt, null);
                else
                    foreach (SortedDictionary<int, cESParams.Param> row in param.Rows)
                        Run(stmt, row);
            }
            finally
            {
                raw.sqlite3_finalize(stmt);
            }
        }

        void Run(sqlite3_stmt stmt, SortedDictionary<int, cESParams.Param> row)
        {
            Bind(stmt, row);
            int rc;
            while ((rc = raw.sqlite3_step(stmt)) == raw.SQLITE_ROW) { }
            Check(rc);
            changes += raw.sqlite3_changes(db);
        }

        public IESRecordset ExecQuery(string sql)
        {
            return ExecQuery(sql, null);
        }

        public IESRecordset ExecQuery(string sql, cESParams param)
        {
            sqlite3_stmt stmt = Prepare(sql);
            try
            {
                Bind(stmt, param == null || param.count == 0 ? null : param.Rows[0]);
                int n = raw.sqlite3_column_count(stmt);
                string[] names = new string[n];
                for (int i = 0; i < n; i++)
                    names[i] = raw.sqlite3_column_name(stmt, i).utf8_to_string();
                List<object[]> rows = new List<object[]>();
                int rc;
                while ((rc = raw.sqlite3_step(stmt)) == raw.SQLITE_ROW)
                {
                    object[] values = new object[n];
                    for (int i = 0; i < n; i++)
                    {
                        switch (raw.sqlite3_column_type(stmt, i))
                        {
                            case raw.SQLITE_INTEGER: values[i] = raw.sqlite3_column_int64(stmt, i); break;
                            case raw.SQLITE_FLOAT: values[i] = raw.sqlite3_column_double(stmt, i); break;
                            case raw.SQLITE_NULL: values[i] = null; break;
                            default: values[i] = raw.sqlite3_column_text(stmt, i).utf8_to_string(); break;
                        }
                    }
                    rows.Add(values);
                }
                Check(rc);
                return new Recordset(names, rows);
            }
            finally
            {
                raw.sqlite3_finalize(stmt);
            }
        }

        public bool BeginTrans()
        {
            if (raw.sqlite3_get_autocommit(db) == 0) return false;
            string sql = "begin";
            ExecSql(ref sql);
            return true;
        }

        public void CommitTrans()
        {
            if (raw.sqlite3_get_autocommit(db) != 0) return;
            string sql = "commit";
            ExecSql(ref sql);
        }

        public void RollbackTrans()
        {
            if (raw.sqlite3_get_autocommit(db) != 0) return;
            string sql = "rollback";
            ExecSql(ref sql);
        }

        public void InsertTable(string table, cESParams rec)
        {
            foreach (SortedDictionary<int, cESParams.Param> row in rec.Rows)
            {
                List<string> names = new List<string>();
                List<string> marks = new List<string>();
                foreach (cESParams.Param p in row.Values)
                {
                    names.Add("\"" + p.Name.Replace("\"", "\"\"") + "\"");
                    marks.Add("?");
                }
                string sql = "insert into \"" + table.Replace("\"", "\"\"") + "\"(" + string.Join(",", names) + ")values("
                    + string.Join(",", marks) + ")";
                cESParams one = new cESParams();
                one.Rows.Add(row);
                ExecSql(ref sql, one);
            }
        }
    }

    class Recordset : IESRecordset
    {
        readonly string[] names;
        readonly List<object[]> rows;
        int pos;

        public Recordset(string[] names, List<object[]> rows)
        {
            this.names = names;
            this.rows = rows;
        }

        public bool eof { get { return pos >= rows.Count; } }
        public int rowCount { get { return rows.Count; } }
        public int fieldCount { get { return names.Length; } }
        public void MoveNext() { if (pos < rows.Count) pos++; }
        public void Dispose() { }

        int Index(string name)
        {
            for (int i = 0; i < names.Length; i++)
                if (string.Equals(names[i], name, StringComparison.OrdinalIgnoreCase)) return i;
            throw new ArgumentException("no column " + name);
        }

        public object get_fields(int index)
        {
            return eof ? null : rows[pos][index];
        }

        public string get_fieldName(int index) { return names[index]; }

        public ESDataTypes get_fieldType(int index)
        {
            object v = get_fields(index);
            if (v is long) return ESDataTypes.ESLong;
            if (v is double) return ESDataTypes.ESDouble;
            return ESDataTypes.ESText;
        }

        public double get_fieldsDouble(int index)
        {
            object v = get_fields(index);
            if (v == null) return 0;
            if (v is long) return (long)v;
            if (v is double) return (double)v;
            double d;
            double.TryParse((string)v, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
            return d;
        }

        public int get_fieldsInt(int index)
        {
            object v = get_fields(index);
            if (v is long) return (int)(long)v;
            return (int)get_fieldsDouble(index);
        }

        public string get_fieldsText(int index)
        {
            object v = get_fields(index);
            if (v == null) return "";
            if (v is double) return ((double)v).ToString("R", CultureInfo.InvariantCulture);
            return v.ToString();
        }

        public DateTime get_fieldsDate(int index)
        {
            DateTime d;
            DateTime.TryParse(get_fieldsText(index), CultureInfo.InvariantCulture, DateTimeStyles.None, out d);
            return d;
        }

        public int get_fieldsInt(string name) { return get_fieldsInt(Index(name)); }
        public double get_fieldsDouble(string name) { return get_fieldsDouble(Index(name)); }
        public string get_fieldsText(string name) { return get_fieldsText(Index(name)); }

        public string get_fieldsText(string name, string defaultValue)
        {
            return get_fields(Index(name)) == null ? defaultValue : get_fieldsText(name);
        }
    }
}
