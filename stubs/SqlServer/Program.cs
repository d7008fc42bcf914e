// Stand-in for Microsoft SQL Server. SQL Server cannot run here and no package speaks its
// protocol, so this small server speaks TDS 7.4 to the program's System.Data.SqlClient on
// 127.0.0.1 and hands the work to PostgreSQL (each SQL Server database is the PostgreSQL
// database of the same name). It turns the few T-SQL-only statements the program sends
// (BACKUP, RESTORE, ALTER DATABASE MODIFY FILE, CREATE/ALTER PROCEDURE, SELECT 'alias' = expr,
// N'...' literals) into their PostgreSQL counterparts, runs stored procedure calls (RPC) on
// the PostgreSQL function of the same name, and returns errors as SqlException.
// Usage: SqlServer [port=1433] [postgres port=55432]
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;

static class StandIn
{
    public static int PgPort = 55432;
    // Procedures kept by CREATE/ALTER PROCEDURE, per database: name -> body, run with the call's parameters.
    public static readonly Dictionary<string, string> Procedures = new(StringComparer.OrdinalIgnoreCase);

    static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 1433;
        if (args.Length > 1) PgPort = int.Parse(args[1]);
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}, PostgreSQL on port {PgPort}");
        while (true)
        {
            var client = listener.AcceptTcpClient();
            Task.Run(() =>
            {
                try { new Session(client).Run(); }
                catch (Exception ex) { Console.Error.WriteLine("session ended: " + ex.Message); }
                finally { client.Close(); }
            });
        }
    }

    public static string ConnectionString(string database) =>
        $"Host=127.0.0.1;Port={PgPort};Username=postgres;Database={database};Pooling=false";
}

class Session
{
    readonly NetworkStream stream;
    NpgsqlConnection pg;
    string database;

    public Session(TcpClient client) { stream = client.GetStream(); }

    public void Run()
    {
        while (true)
        {
            var (type, payload) = ReadMessage();
            if (payload == null) return;
            var w = new TokenWriter();
            switch (type)
            {
                case 0x12: Send(0x04, PreLoginResponse()); continue;
                case 0x10:
                    if (!Login(payload, w)) { Send(0x04, w.ToArray()); return; }
                    break;
                case 0x01: Batch(payload, w); break;
                case 0x03: Rpc(payload, w); break;
                case 0x06: w.Done(0xFD, 0x0020, 0); break;
                default: w.Error($"TDS message type {type} is not supported"); w.Done(0xFD, 0x0002, 0); break;
            }
            Send(0x04, w.ToArray());
        }
    }

    // ---- packets ----
    (byte, byte[]) ReadMessage()
    {
        var body = new MemoryStream();
        byte type = 0;
        var header = new byte[8];
        while (true)
        {
            if (!ReadExactly(header)) return (0, null);
            type = header[0];
            int length = (header[2] << 8) | header[3];
            var data = new byte[length - 8];
            if (!ReadExactly(data)) return (0, null);
            body.Write(data);
            if ((header[1] & 0x01) != 0) return (type, body.ToArray());
        }
    }

    bool ReadExactly(byte[] buffer)
    {
        int read = 0;
        while (read < buffer.Length)
        {
            int n = stream.Read(buffer, read, buffer.Length - read);
            if (n <= 0) return false;
            read += n;
        }
        return true;
    }

    void Send(byte type, byte[] data)
    {
        const int max = 4096 - 8;
        int offset = 0;
        byte packetId = 1;
        do
        {
            int n = Math.Min(max, data.Length - offset);
            bool last = offset + n >= data.Length;
            var packet = new byte[n + 8];
            packet[0] = type;
            packet[1] = (byte)(last ? 1 : 0);
            packet[2] = (byte)((n + 8) >> 8);
            packet[3] = (byte)(n + 8);
            packet[5] = 1;
            packet[6] = packetId++;
            Array.Copy(data, offset, packet, 8, n);
            stream.Write(packet);
            offset += n;
        } while (offset < data.Length);
    }

    static byte[] PreLoginResponse()
    {
        // VERSION, ENCRYPTION (0x02: not supported), INSTOPT, THREADID, MARS, terminator.
        byte[][] values = { new byte[] { 15, 0, 0, 1, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0 }, new byte[4], new byte[] { 0 } };
        var ms = new MemoryStream();
        int offset = values.Length * 5 + 1;
        for (int i = 0; i < values.Length; i++)
        {
            ms.WriteByte((byte)i);
            ms.WriteByte((byte)(offset >> 8)); ms.WriteByte((byte)offset);
            ms.WriteByte(0); ms.WriteByte((byte)values[i].Length);
            offset += values[i].Length;
        }
        ms.WriteByte(0xFF);
        foreach (var v in values) ms.Write(v);
        return ms.ToArray();
    }

    bool Login(byte[] p, TokenWriter w)
    {
        int ib = BitConverter.ToUInt16(p, 68), cch = BitConverter.ToUInt16(p, 70);
        // Only the database name is read from the login record, so the user name and password are
        // never checked, whereas SQL Server refuses a wrong login. An empty name opens
        // PostgreSQL's postgres database rather than the login's default database.
        database = cch > 0 ? Encoding.Unicode.GetString(p, ib, cch * 2) : "postgres";
        try
        {
            pg = new NpgsqlConnection(StandIn.ConnectionString(database));
            pg.Open();
        }
        catch (Exception ex)
        {
            w.Error($"Cannot open database \"{database}\" requested by the login. The login failed. ({ex.Message})", 4060);
            w.Done(0xFD, 0x0002, 0);
            return false;
        }
        w.EnvChange(1, database, "master");
        w.EnvChange(4, "4096", "4096");
        w.EnvChangeCollation();
        w.LoginAck();
        w.Done(0xFD, 0, 0);
        return true;
    }

    static int SkipAllHeaders(byte[] p) => p.Length >= 4 ? BitConverter.ToInt32(p, 0) : 0;

    // ---- SQL batch ----
    void Batch(byte[] p, TokenWriter w)
    {
        int start = SkipAllHeaders(p);
        string sql = Encoding.Unicode.GetString(p, start, p.Length - start);
        try
        {
            RunBatch(sql, new List<(string, object)>(), w, 0xFD);
            w.Done(0xFD, 0x0010, 0);
        }
        catch (Exception ex)
        {
            w.Error(ex is PostgresException pe ? pe.MessageText : ex.Message);
            w.Done(0xFD, 0x0002, 0);
        }
    }

    static readonly Regex ProcedureStatement = new(@"^\s*(?:CREATE|ALTER)\s+PROC(?:EDURE)?\s+(?:\[?dbo\]?\.)?\[?(?<name>\w+)\]?(?<params>.*?)\bAS\s+(?<body>.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
    static readonly Regex SpecialStatement = new(
        @"(?<backup>BACKUP\s+DATABASE\s*\[(?<db>[^\]]+)\]\s+TO\s+DISK\s*=\s*(?:'(?<path>(?:[^']|'')*)'|@(?<var>\w+))(?:\s+WITH\s+INIT\b)?)" +
        @"|(?<restore>RESTORE\s+DATABASE\s*\[(?<db>[^\]]+)\]\s+FROM\s+DISK\s*=\s*'(?<path>(?:[^']|'')*)'(?:\s+WITH\s+[^;]*)?)" +
        @"|(?<alter>ALTER\s+DATABASE\s*\[[^\]]+\]\s+MODIFY\s+FILE\s*\([^)]*\))", RegexOptions.IgnoreCase);
    static readonly Regex AliasFirst = new(@"\bSELECT\s+'(?<alias>[^']+)'\s*=\s*(?<expr>[^;\r\n]+?)\s*(?=;|\r|\n|$)", RegexOptions.IgnoreCase);

    /// <summary>Runs one T-SQL batch; parameters are (name without @, value) pairs.</summary>
    void RunBatch(string sql, List<(string Name, object Value)> parameters, TokenWriter w, byte doneToken)
    {
        var procedure = ProcedureStatement.Match(sql);
        if (procedure.Success)
        {
            // The declared parameter list is dropped, and the body is kept unchecked in this
            // process's memory. ALTER therefore works on a missing procedure, and kept procedures
            // vanish when the server stops and are absent from backups, whereas SQL Server stores
            // procedures in the database.
            string body = Regex.Replace(procedure.Groups["body"].Value.Trim(), @"^BEGIN\b(.*)\bEND\s*;?$", "$1", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            lock (StandIn.Procedures) StandIn.Procedures[database + "." + procedure.Groups["name"].Value] = body;
            return;
        }
        int position = 0;
        foreach (Match m in SpecialStatement.Matches(sql))
        {
            RunSql(sql.Substring(position, m.Index - position), parameters, w, doneToken);
            position = m.Index + m.Length;
            if (m.Groups["alter"].Success) continue; // PostgreSQL has no logical file names to rename.
            string path = m.Groups["var"].Success
                ? Convert.ToString(parameters.First(x => x.Name.Equals(m.Groups["var"].Value, StringComparison.OrdinalIgnoreCase)).Value, CultureInfo.InvariantCulture)
                : m.Groups["path"].Value.Replace("''", "'");
            path = path.Replace('\\', '/');
            string db = m.Groups["db"].Value;
            // The file is a pg_dump custom-format archive, not a SQL Server backup, and it is
            // overwritten with or without WITH INIT; SQL Server appends a backup set when INIT is
            // not given.
            if (m.Groups["backup"].Success)
                Tool("pg_dump", "-Fc", "-f", path, db);
            else
            {
                // RESTORE always creates the database first, so it fails if one of that name
                // exists, and WITH options such as REPLACE or MOVE are ignored.
                using (var create = new NpgsqlCommand($"CREATE DATABASE \"{db.Replace("\"", "\"\"")}\"", pg)) create.ExecuteNonQuery();
                Tool("pg_restore", "--no-owner", "-d", db, path);
            }
        }
        RunSql(sql.Substring(position), parameters, w, doneToken);
    }

    static void Tool(string tool, params string[] args)
    {
        var info = new ProcessStartInfo(tool) { RedirectStandardError = true, RedirectStandardOutput = true };
        foreach (var a in new[] { "-h", "127.0.0.1", "-p", StandIn.PgPort.ToString(), "-U", "postgres" }.Concat(args)) info.ArgumentList.Add(a);
        using var process = Process.Start(info);
        process.StandardOutput.ReadToEnd();
        string error = process.StandardError.ReadToEnd();
        process.WaitForExit();
        if (process.ExitCode != 0) throw new Exception($"{tool} failed: {error.Trim()}");
    }

    void RunSql(string sql, List<(string Name, object Value)> parameters, TokenWriter w, byte doneToken)
    {
        sql = AliasFirst.Replace(DropNationalPrefix(sql), "SELECT ${expr} AS \"${alias}\"");
        if (sql.Trim().Trim(';').Trim().Length == 0) return;
        using var cmd = new NpgsqlCommand(sql, pg);
        foreach (var (name, value) in parameters)
            if (Regex.IsMatch(sql, "@" + name + @"\b", RegexOptions.IgnoreCase))
                cmd.Parameters.Add(Untyped(value, name));
        using var reader = cmd.ExecuteReader();
        WriteResults(reader, w, doneToken);
    }

    /// <summary>N'...' literals lose the N: PostgreSQL would type them as char.</summary>
    static string DropNationalPrefix(string sql)
    {
        var sb = new StringBuilder(sql.Length);
        bool inString = false;
        for (int i = 0; i < sql.Length; i++)
        {
            char c = sql[i];
            if (!inString && (c == 'N' || c == 'n') && i + 1 < sql.Length && sql[i + 1] == '\'' && (i == 0 || !(char.IsLetterOrDigit(sql[i - 1]) || sql[i - 1] == '_')))
                continue;
            if (c == '\'') inString = !inString;
            sb.Append(c);
        }
        return sb.ToString();
    }

    static NpgsqlParameter Untyped(object value, string name = null)
    {
        var p = new NpgsqlParameter { NpgsqlDbType = NpgsqlTypes.NpgsqlDbType.Unknown };
        if (name != null) p.ParameterName = name;
        p.Value = value switch
        {
            null => DBNull.Value,
            bool b => b ? "true" : "false",
            DateTime d => d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture),
            IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
            _ => value.ToString()
        };
        return p;
    }

    void WriteResults(NpgsqlDataReader reader, TokenWriter w, byte doneToken)
    {
        do
        {
            // A statement without a result set, such as INSERT or UPDATE, sends no done token with
            // its affected-row count, whereas SQL Server sends one per statement unless NOCOUNT is
            // on.
            if (reader.FieldCount == 0 || reader.GetDataTypeName(0) == "void")
            {
                while (reader.Read()) { }
                continue;
            }
            var columns = Enumerable.Range(0, reader.FieldCount).Select(i => (reader.GetName(i), reader.GetFieldType(i))).ToArray();
            w.ColumnMetadata(columns);
            long rows = 0;
            while (reader.Read())
            {
                w.Row(columns, i => reader.IsDBNull(i) ? null : reader.GetValue(i));
                rows++;
            }
            w.Done(doneToken, 0x0011, rows);
        } while (reader.NextResult());
    }

    // ---- RPC ----
    void Rpc(byte[] p, TokenWriter w)
    {
        int pos = SkipAllHeaders(p);
        string name;
        int nameLength = BitConverter.ToUInt16(p, pos); pos += 2;
        if (nameLength == 0xFFFF)
        {
            int id = BitConverter.ToUInt16(p, pos); pos += 2;
            name = id == 10 ? "sp_executesql" : "proc" + id;
        }
        else
        {
            name = Encoding.Unicode.GetString(p, pos, nameLength * 2); pos += nameLength * 2;
        }
        pos += 2; // option flags
        var parameters = new List<(string Name, object Value)>();
        while (pos < p.Length)
        {
            int len = p[pos++];
            string pname = Encoding.Unicode.GetString(p, pos, len * 2).TrimStart('@'); pos += len * 2;
            byte status = p[pos++];
            object value = TdsValue.Read(p, ref pos);
            if ((status & 0x02) == 0) parameters.Add((pname, value)); // 0x02: sent as default
        }
        NpgsqlTransaction tx = null;
        try
        {
            string key = database + "." + name.Split('.').Last().Trim('[', ']');
            string kept;
            bool isKept;
            lock (StandIn.Procedures) isKept = StandIn.Procedures.TryGetValue(key, out kept);
            // For sp_executesql the parameter declaration string is skipped, so declared types are
            // never applied and values reach PostgreSQL untyped.
            if (name == "sp_executesql")
                RunBatch((string)parameters[0].Value, parameters.Skip(2).ToList(), w, 0xFF);
            else if (isKept)
                RunBatch(kept, parameters, w, 0xFF);
            else
            {
                tx = pg.BeginTransaction();
                var call = new StringBuilder("SELECT * FROM ").Append(name).Append('(');
                using var cmd = new NpgsqlCommand { Connection = pg, Transaction = tx };
                for (int i = 0; i < parameters.Count; i++)
                {
                    call.Append(i > 0 ? ", " : "").Append(parameters[i].Name).Append(" => $").Append(i + 1);
                    cmd.Parameters.Add(Untyped(parameters[i].Value));
                }
                cmd.CommandText = call.Append(')').ToString();
                var cursors = new List<string>();
                using (var reader = cmd.ExecuteReader())
                {
                    if (reader.FieldCount == 1 && reader.GetDataTypeName(0) == "refcursor")
                    {
                        while (reader.Read())
                            if (!reader.IsDBNull(0)) cursors.Add(reader.GetString(0));
                    }
                    else
                        WriteResults(reader, w, 0xFF);
                }
                foreach (var cursor in cursors)
                {
                    using var fetch = new NpgsqlCommand($"FETCH ALL FROM \"{cursor.Replace("\"", "\"\"")}\"", pg, tx);
                    using var reader = fetch.ExecuteReader();
                    WriteResults(reader, w, 0xFF);
                }
                tx.Commit();
            }
            // The return status is 0 on success and -6 on failure, whatever the procedure returns.
            // Output parameters are read as inputs and never sent back, unlike in SQL Server.
            w.ReturnStatus(0);
            w.Done(0xFE, 0, 0);
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine($"{name}: {ex}");
            try { tx?.Rollback(); } catch { }
            w.Error(ex is PostgresException pe ? pe.MessageText : ex.Message, 50000, name);
            w.ReturnStatus(-6);
            w.Done(0xFE, 0x0002, 0);
        }
    }
}

static class TdsValue
{
    public static readonly DateTime Base1900 = new(1900, 1, 1);

    /// <summary>Reads a TYPE_INFO and its value from an RPC parameter: the types the program sends.</summary>
    public static object Read(byte[] p, ref int pos)
    {
        byte type = p[pos++];
        switch (type)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6F: // INTN BITN FLTN DATETIMN
            {
                pos++; // max length
                int len = p[pos++];
                var v = new ReadOnlySpan<byte>(p, pos, len); pos += len;
                if (len == 0) return null;
                return type switch
                {
                    0x26 => len switch { 1 => (long)v[0], 2 => BitConverter.ToInt16(v), 4 => BitConverter.ToInt32(v), _ => BitConverter.ToInt64(v) },
                    0x68 => v[0] != 0,
                    0x6D => len == 4 ? BitConverter.ToSingle(v) : BitConverter.ToDouble(v),
                    _ => len == 4
                        ? Base1900.AddDays(BitConverter.ToUInt16(v)).AddMinutes(BitConverter.ToUInt16(v.Slice(2)))
                        : Base1900.AddDays(BitConverter.ToInt32(v)).AddTicks((long)Math.Round(BitConverter.ToUInt32(v.Slice(4)) * (TimeSpan.TicksPerSecond / 300.0)))
                };
            }
            case 0xE7: case 0xEF: // NVARCHAR NCHAR
            {
                int max = BitConverter.ToUInt16(p, pos); pos += 2 + 5; // max length, collation
                if (max != 0xFFFF)
                {
                    int len = BitConverter.ToUInt16(p, pos); pos += 2;
                    if (len == 0xFFFF) return null;
                    pos += len;
                    return Encoding.Unicode.GetString(p, pos - len, len);
                }
                ulong total = BitConverter.ToUInt64(p, pos); pos += 8; // nvarchar(max): chunks
                if (total == ulong.MaxValue) return null;
                var text = new MemoryStream();
                for (int chunk; (chunk = BitConverter.ToInt32(p, pos)) != 0; pos += chunk)
                {
                    pos += 4;
                    text.Write(p, pos, chunk);
                }
                pos += 4;
                return Encoding.Unicode.GetString(text.ToArray());
            }
            default:
                throw new NotSupportedException($"RPC parameter type 0x{type:X2} is not supported");
        }
    }
}

class TokenWriter
{
    readonly MemoryStream ms = new();
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

    public byte[] ToArray() => ms.ToArray();
    void U8(int v) => ms.WriteByte((byte)v);
    void U16(int v) { U8(v); U8(v >> 8); }
    void U32(uint v) => ms.Write(BitConverter.GetBytes(v));
    void I64(long v) => ms.Write(BitConverter.GetBytes(v));
    void BVarChar(string s) { U8(s.Length); ms.Write(Encoding.Unicode.GetBytes(s)); }
    void UsVarChar(string s) { U16(s.Length); ms.Write(Encoding.Unicode.GetBytes(s)); }

    void Token(byte token, Action<TokenWriter> body)
    {
        var inner = new TokenWriter();
        body(inner);
        var bytes = inner.ToArray();
        U8(token); U16(bytes.Length); ms.Write(bytes);
    }

    public void EnvChange(int type, string newValue, string oldValue) =>
        Token(0xE3, t => { t.U8(type); t.BVarChar(newValue); t.BVarChar(oldValue); });

    public void EnvChangeCollation() =>
        Token(0xE3, t => { t.U8(7); t.U8(Collation.Length); t.ms.Write(Collation); t.U8(0); });

    public void LoginAck() =>
        Token(0xAD, t => { t.U8(1); t.ms.Write(new byte[] { 0x74, 0, 0, 4 }); t.BVarChar("Microsoft SQL Server"); t.ms.Write(new byte[] { 15, 0, 0, 1 }); });

    public void Error(string message, int number = 50000, string procedure = "")
    {
        if (message.Length > 4000) message = message.Substring(0, 4000);
        // Apart from the login failure (4060), every error goes out with number 50000, state 1 and
        // severity 16, so SqlException.Number does not tell failures apart as SQL Server's own
        // numbers do.
        Token(0xAA, t => { t.U32((uint)number); t.U8(1); t.U8(16); t.UsVarChar(message); t.BVarChar("SqlServerStandIn"); t.BVarChar(procedure); t.U32(1); });
    }

    public void Done(byte token, int status, long rows) { U8(token); U16(status); U16(0xC1); I64(rows); }

    public void ReturnStatus(int value) { U8(0x79); U32((uint)value); }

    public void ColumnMetadata((string Name, Type Type)[] columns)
    {
        U8(0x81); U16(columns.Length);
        foreach (var (name, type) in columns)
        {
            U32(0); U16(0x0001); // user type, flags: nullable
            switch (Kind(type))
            {
                case 'i': U8(0x26); U8(4); break;
                case 'l': U8(0x26); U8(8); break;
                case 'b': U8(0x68); U8(1); break;
                case 'd': U8(0x6F); U8(8); break;
                // decimal columns are sent as float, so values arrive as double and may lose
                // digits, whereas a SQL Server numeric column arrives as decimal.
                case 'f': U8(0x6D); U8(8); break;
                default: U8(0xE7); U16(0xFFFF); ms.Write(Collation); break; // NVARCHAR(MAX)
            }
            BVarChar(name);
        }
    }

    static char Kind(Type t) =>
        t == typeof(short) || t == typeof(int) ? 'i' : t == typeof(long) ? 'l' : t == typeof(bool) ? 'b'
        : t == typeof(DateTime) ? 'd' : t == typeof(double) || t == typeof(float) || t == typeof(decimal) ? 'f' : 's';

    public void Row((string Name, Type Type)[] columns, Func<int, object> value)
    {
        U8(0xD1);
        for (int i = 0; i < columns.Length; i++)
        {
            object v = value(i);
            char kind = Kind(columns[i].Type);
            if (kind == 's')
            {
                if (v == null) { I64(-1); continue; }
                var bytes = Encoding.Unicode.GetBytes(Convert.ToString(v, CultureInfo.InvariantCulture));
                I64(bytes.Length);
                if (bytes.Length > 0) { U32((uint)bytes.Length); ms.Write(bytes); }
                U32(0);
                continue;
            }
            if (v == null) { U8(0); continue; }
            switch (kind)
            {
                case 'i': U8(4); U32((uint)Convert.ToInt32(v)); break;
                case 'l': U8(8); I64(Convert.ToInt64(v)); break;
                case 'b': U8(1); U8((bool)v ? 1 : 0); break;
                case 'f': U8(8); ms.Write(BitConverter.GetBytes(Convert.ToDouble(v))); break;
                case 'd':
                    var d = (DateTime)v;
                    U8(8); U32((uint)(int)(d.Date - TdsValue.Base1900).TotalDays);
                    // Times round to 1/300 second as SQL Server's datetime does, but they are
                    // capped at the day's last tick, whereas SQL Server rounds 23:59:59.999 up to
                    // the next day.
                    U32((uint)Math.Min(Math.Round(d.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond), 300L * 86400 - 1));
                    break;
            }
        }
    }
}
