// Stand-in EF6 provider for PostgreSQL: a reader holding every row of its results, so that the
// connection is free for the next command while EF still reads (SQL Server's MARS, which the services
// rely on when they query inside a loop over another query). Typed getters convert as Npgsql does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace NpgsqlEntityStandIn
{
    sealed class BufferedReader : DbDataReader
    {
        sealed class Result { public string[] Names; public Type[] Types; public List<object[]> Rows = new List<object[]>(); }

        readonly Queue<Result> _results = new Queue<Result>();
        readonly int _recordsAffected;
        Result _result;
        int _row = -1;
        bool _closed;

        public BufferedReader(DbDataReader source)
        {
            using (source)
            {
                do
                {
                    var result = new Result { Names = new string[source.FieldCount], Types = new Type[source.FieldCount] };
                    for (int i = 0; i < source.FieldCount; i++)
                    {
                        result.Names[i] = source.GetName(i);
                        result.Types[i] = source.GetFieldType(i);
                    }
                    while (source.Read())
                    {
                        var values = new object[source.FieldCount];
                        source.GetValues(values);
                        result.Rows.Add(values);
                    }
                    _results.Enqueue(result);
                } while (source.NextResult());
                _recordsAffected = source.RecordsAffected;
            }
            _result = _results.Dequeue();
        }

        T Get<T>(int i) => _result.Rows[_row][i] is T value ? value : (T)Convert.ChangeType(_result.Rows[_row][i], typeof(T));

        public override bool Read() => ++_row < _result.Rows.Count;
        public override bool NextResult() { _row = -1; return _results.Count > 0 && (_result = _results.Dequeue()) != null; }
        public override int FieldCount => _result.Names.Length;
        public override bool HasRows => _result.Rows.Count > 0;
        public override int RecordsAffected => _recordsAffected;
        public override bool IsClosed => _closed;
        /// <summary>
        /// Close only sets the flag, and rows stay readable after it, unlike Npgsql's reader, which
        /// throws on Read once closed.
        /// </summary>
        public override void Close() => _closed = true;
        public override int Depth => 0;
        public override object this[int ordinal] => GetValue(ordinal);
        public override object this[string name] => GetValue(GetOrdinal(name));
        public override string GetName(int ordinal) => _result.Names[ordinal];
        /// <summary>
        /// An unknown name gives -1 here, while Npgsql's reader throws IndexOutOfRangeException.
        /// </summary>
        public override int GetOrdinal(string name) => Array.IndexOf(_result.Names, name);
        public override Type GetFieldType(int ordinal) => _result.Types[ordinal];
        public override string GetDataTypeName(int ordinal) => _result.Types[ordinal].Name;
        public override object GetValue(int ordinal) => _result.Rows[_row][ordinal];
        public override int GetValues(object[] values) { Array.Copy(_result.Rows[_row], values, FieldCount); return FieldCount; }
        public override bool IsDBNull(int ordinal) => _result.Rows[_row][ordinal] is DBNull;
        public override T GetFieldValue<T>(int ordinal) => Get<T>(ordinal);
        public override bool GetBoolean(int ordinal) => Get<bool>(ordinal);
        public override byte GetByte(int ordinal) => Get<byte>(ordinal);
        public override char GetChar(int ordinal) => Get<char>(ordinal);
        public override DateTime GetDateTime(int ordinal) => Get<DateTime>(ordinal);
        public override decimal GetDecimal(int ordinal) => Get<decimal>(ordinal);
        public override double GetDouble(int ordinal) => Get<double>(ordinal);
        public override float GetFloat(int ordinal) => Get<float>(ordinal);
        public override Guid GetGuid(int ordinal) => Get<Guid>(ordinal);
        public override short GetInt16(int ordinal) => Get<short>(ordinal);
        public override int GetInt32(int ordinal) => Get<int>(ordinal);
        public override long GetInt64(int ordinal) => Get<long>(ordinal);
        public override string GetString(int ordinal) => Get<string>(ordinal);
        /// <summary>
        /// GetBytes, GetChars and enumeration throw NotSupportedException in this stub, where
        /// Npgsql's reader supports all three.
        /// </summary>
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => throw new NotSupportedException();
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => throw new NotSupportedException();
        public override IEnumerator GetEnumerator() => throw new NotSupportedException();
    }
}
