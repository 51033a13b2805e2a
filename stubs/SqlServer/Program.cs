// Stand-in for SQL Server: speaks SQL Server's wire protocol (TDS 7.4) to the program's
// System.Data.SqlClient on loopback and hands every statement on to PostgreSQL, which does the real
// work. It translates only the T-SQL that this program sends.
// Usage: SqlServer <port> <PostgreSQL connection string> [schema.sql, applied when dbo is missing]
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;
using NpgsqlTypes;

string cadenaPg = args[1];
if (args.Length > 2) SqlServer.AplicaEsquema(cadenaPg, File.ReadAllText(args[2]));
var escucha = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
escucha.Start();
Console.WriteLine("SQL Server stand-in listening on port " + args[0]);
while (true)
{
    TcpClient cliente = escucha.AcceptTcpClient();
    new Thread(() => SqlServer.Sesion(cliente, cadenaPg)) { IsBackground = true }.Start();
}

static class SqlServer
{
    // SQL_Latin1_General_CP1_CI_AS
    static readonly byte[] COLACION = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

    static readonly (string, string)[] TRADUCCION =
    {
        (@"\bTOP\s*\(\s*100\s*\)\s*PERCENT\b", ""),
        (@"\bGETDATE\s*\(\s*\)", "LOCALTIMESTAMP"),
        (@"\bDATEPART\s*\(\s*(\w+)\s*,", "date_part('$1',"),
        (@"\bISNULL\s*\(", "COALESCE("),
        (@"\bCONVERT\s*\(\s*VARCHAR\s*,", "convert_varchar("),
        (@"\bN?VARCHAR\s*\(\s*MAX\s*\)", "text"),
        (@"\bVARBINARY\s*\(\s*MAX\s*\)", "bytea"),
        (@"\bNVARCHAR\b", "varchar"),
        (@"\bDATETIME\b", "timestamp"),
    };

    // What PostgreSQL lacks of T-SQL for this program: the dbo schema, + between strings and
    // CONVERT's date styles.
    const string PREPARACION =
        "CREATE SCHEMA dbo; " +
        "CREATE OPERATOR + (LEFTARG = text, RIGHTARG = text, FUNCTION = textcat); " +
        "CREATE FUNCTION convert_varchar(timestamp, int) RETURNS text LANGUAGE sql AS " +
        "$$ SELECT CASE $2 WHEN 103 THEN to_char($1, 'DD/MM/YYYY') ELSE $1::text END $$; ";

    public static string Traduce(string sql)
    {
        foreach (var (patron, reemplazo) in TRADUCCION)
            sql = Regex.Replace(sql, patron, reemplazo, RegexOptions.IgnoreCase);
        return sql;
    }

    public static void AplicaEsquema(string cadenaPg, string esquema)
    {
        using var pg = new NpgsqlConnection(cadenaPg);
        pg.Open();
        if (new NpgsqlCommand("SELECT to_regnamespace('dbo') IS NULL", pg).ExecuteScalar() is true)
            new NpgsqlCommand(PREPARACION + Traduce(esquema), pg).ExecuteNonQuery();
    }

    public static void Sesion(TcpClient cliente, string cadenaPg)
    {
        using var red = cliente.GetStream();
        using var pg = new NpgsqlConnection(cadenaPg);
        try
        {
            while (true)
            {
                var (tipo, datos) = LeeMensaje(red);
                // A message of any other type, such as a transaction-manager request, is read and
                // gets no reply, whereas SQL Server answers it.
                switch (tipo)
                {
                    case 0x12: // PRELOGIN: version 11.0, encryption not supported
                        Envia(red, new byte[] { 0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF, 11, 0, 0, 0, 0, 0, 2 });
                        break;
                    case 0x10: // LOGIN7: any login
                        pg.Open();
                        Envia(red, Acceso());
                        break;
                    case 0x01: // SQL batch
                        int cabeceras = BitConverter.ToInt32(datos, 0);
                        Envia(red, Ejecuta(pg, () => (Encoding.Unicode.GetString(datos, cabeceras, datos.Length - cabeceras), new List<NpgsqlParameter>())));
                        break;
                    case 0x03: // RPC
                        Envia(red, Ejecuta(pg, () => LeeRpc(datos)));
                        break;
                    case 0x06: // attention
                        Envia(red, Escribe(w => Done(w, 0x20, 0, 0)));
                        break;
                }
            }
        }
        catch (IOException) { }
    }

    static (byte, byte[]) LeeMensaje(Stream red)
    {
        var mensaje = new MemoryStream();
        byte[] cabecera = new byte[8];
        do
        {
            red.ReadExactly(cabecera);
            byte[] cuerpo = new byte[(cabecera[2] << 8 | cabecera[3]) - 8];
            red.ReadExactly(cuerpo);
            mensaje.Write(cuerpo);
        } while ((cabecera[1] & 1) == 0);
        return (cabecera[0], mensaje.ToArray());
    }

    static void Envia(Stream red, byte[] datos)
    {
        // Packets are capped at 4096 bytes whatever packet size the login asked for, and the login
        // reply announces no packet-size change.
        const int MAXIMO = 4096 - 8;
        byte paquete = 1;
        for (int i = 0; i == 0 || i < datos.Length; i += MAXIMO, ++paquete)
        {
            int n = Math.Min(MAXIMO, datos.Length - i);
            red.Write(new byte[] { 0x04, (byte)(i + n >= datos.Length ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, paquete, 0 });
            red.Write(datos, i, n);
        }
    }

    static byte[] Escribe(Action<BinaryWriter> escribe)
    {
        var datos = new MemoryStream();
        using (var w = new BinaryWriter(datos, Encoding.Unicode)) escribe(w);
        return datos.ToArray();
    }

    // A token whose body is preceded by its length in two bytes.
    static void Token(BinaryWriter w, byte token, Action<BinaryWriter> cuerpo)
    {
        byte[] datos = Escribe(cuerpo);
        w.Write(token);
        w.Write((ushort)datos.Length);
        w.Write(datos);
    }

    static void BVarchar(BinaryWriter w, string texto)
    {
        w.Write((byte)texto.Length);
        w.Write(Encoding.Unicode.GetBytes(texto));
    }

    static void Done(BinaryWriter w, ushort estado, ushort comando, long filas)
    {
        w.Write((byte)0xFD);
        w.Write(estado);
        w.Write(comando);
        w.Write(filas);
    }

    static byte[] Acceso() => Escribe(w =>
    {
        Token(w, 0xE3, c => { c.Write((byte)7); c.Write((byte)5); c.Write(COLACION); c.Write((byte)0); });
        Token(w, 0xAD, c => { c.Write((byte)1); c.Write(new byte[] { 0x74, 0, 0, 4 }); BVarchar(c, "SQL Server"); c.Write(new byte[] { 11, 0, 0, 0 }); });
        Done(w, 0, 0, 0);
    });

    // sp_executesql: the statement, the declaration of the parameters, then the parameters.
    static (string, List<NpgsqlParameter>) LeeRpc(byte[] datos)
    {
        var r = new BinaryReader(new MemoryStream(datos), Encoding.Unicode);
        r.ReadBytes(r.ReadInt32() - 4);
        if (r.ReadUInt16() != 0xFFFF || r.ReadUInt16() != 10) throw new NotSupportedException("only sp_executesql is served");
        r.ReadUInt16();
        string sql = null;
        var parametros = new List<NpgsqlParameter>();
        for (int i = 0; r.BaseStream.Position < datos.Length; ++i)
        {
            string nombre = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
            // The parameter's status flags are skipped, so output parameters are treated as inputs
            // and no value is ever sent back, unlike SQL Server.
            r.ReadByte();
            byte tipo = r.ReadByte();
            object valor;
            NpgsqlDbType tipoPg;
            if (tipo == 0x26) // INTN
            {
                r.ReadByte();
                int largo = r.ReadByte();
                tipoPg = largo == 8 ? NpgsqlDbType.Bigint : NpgsqlDbType.Integer;
                valor = largo == 0 ? DBNull.Value : largo == 8 ? r.ReadInt64() : largo == 4 ? r.ReadInt32() : largo == 2 ? r.ReadInt16() : r.ReadByte();
            }
            else if (tipo == 0xE7 || tipo == 0xA5) // NVARCHAR, VARBINARY
            {
                ushort maximo = r.ReadUInt16();
                if (tipo == 0xE7) r.ReadBytes(5);
                byte[] bytes = maximo == 0xFFFF ? LeePlp(r) : LeeCorto(r);
                tipoPg = tipo == 0xE7 ? NpgsqlDbType.Text : NpgsqlDbType.Bytea;
                valor = bytes == null ? DBNull.Value : tipo == 0xE7 ? Encoding.Unicode.GetString(bytes) : bytes;
            }
            else if (tipo == 0x63) // NTEXT
            {
                r.ReadBytes(9);
                int largo = r.ReadInt32();
                tipoPg = NpgsqlDbType.Text;
                valor = largo < 0 ? DBNull.Value : Encoding.Unicode.GetString(r.ReadBytes(largo));
            }
            else throw new NotSupportedException("TDS type 0x" + tipo.ToString("X2") + " is not served");
            if (i == 0) sql = (string)valor;
            else if (i > 1) parametros.Add(new NpgsqlParameter(nombre, tipoPg) { Value = valor });
        }
        return (sql, parametros);
    }

    static byte[] LeeCorto(BinaryReader r)
    {
        ushort largo = r.ReadUInt16();
        return largo == 0xFFFF ? null : r.ReadBytes(largo);
    }

    static byte[] LeePlp(BinaryReader r)
    {
        if (r.ReadUInt64() == ulong.MaxValue) return null;
        var bytes = new MemoryStream();
        for (int trozo; (trozo = r.ReadInt32()) > 0;) bytes.Write(r.ReadBytes(trozo));
        return bytes.ToArray();
    }

    static byte[] Ejecuta(NpgsqlConnection pg, Func<(string, List<NpgsqlParameter>)> peticion)
    {
        try
        {
            var (sql, parametros) = peticion();
            return Escribe(w =>
            {
                // Every statement runs on the one PostgreSQL connection opened at login, outside
                // any transaction, so each commits on its own.
                using var comando = new NpgsqlCommand(Traduce(sql), pg);
                comando.Parameters.AddRange(parametros.ToArray());
                using var lector = comando.ExecuteReader();
                bool conResultados = false;
                do
                {
                    if (lector.FieldCount == 0) continue;
                    conResultados = true;
                    char[] tipos = Columnas(w, lector);
                    long filas = 0;
                    for (; lector.Read(); ++filas) Fila(w, lector, tipos);
                    Done(w, 0x11, 0xC1, filas);
                } while (lector.NextResult());
                lector.Close();
                // A batch that returns rows ends with a DONE carrying no row count, and one that
                // returns none gets a single DONE with the reader's affected-row count (0 when
                // that is -1), while SQL Server sends a DONE for each statement.
                if (conResultados) Done(w, 0, 0, 0);
                else Done(w, 0x10, 0, Math.Max(lector.RecordsAffected, 0));
            });
        }
        catch (Exception e) when (e is not IOException)
        {
            return Escribe(w =>
            {
                Token(w, 0xAA, c =>
                {
                    // Every error goes out as number 50000, state 1, severity 16 with PostgreSQL's
                    // message, where SQL Server sends the number of the actual error, so a client
                    // cannot tell errors apart by number.
                    c.Write(50000); c.Write((byte)1); c.Write((byte)16);
                    c.Write((ushort)e.Message.Length); c.Write(Encoding.Unicode.GetBytes(e.Message));
                    BVarchar(c, "SqlServer"); BVarchar(c, ""); c.Write(1);
                });
                Done(w, 0x02, 0, 0);
            });
        }
    }

    // COLMETADATA: whole numbers as INTN, other numbers as FLTN, bytea as varbinary(max) and the
    // rest as nvarchar(max).
    static char[] Columnas(BinaryWriter w, NpgsqlDataReader lector)
    {
        char[] tipos = new char[lector.FieldCount];
        w.Write((byte)0x81);
        w.Write((ushort)lector.FieldCount);
        for (int i = 0; i < lector.FieldCount; ++i)
        {
            w.Write(0);
            w.Write((ushort)1);
            Type tipo = lector.GetFieldType(i);
            // Decimal values travel as 8-byte floats, and dates, times and all other types as
            // nvarchar(max) text formatted with the invariant culture, so the client gets double
            // and string where SQL Server would send decimal and datetime.
            tipos[i] = tipo == typeof(short) ? '2' : tipo == typeof(int) ? '4' : tipo == typeof(long) ? '8'
                     : tipo == typeof(double) || tipo == typeof(float) || tipo == typeof(decimal) ? 'f'
                     : tipo == typeof(byte[]) ? 'b' : 's';
            if (char.IsDigit(tipos[i])) { w.Write((byte)0x26); w.Write((byte)(tipos[i] - '0')); }
            else if (tipos[i] == 'f') { w.Write((byte)0x6D); w.Write((byte)8); }
            else { w.Write(tipos[i] == 'b' ? (byte)0xA5 : (byte)0xE7); w.Write((ushort)0xFFFF); if (tipos[i] == 's') w.Write(COLACION); }
            BVarchar(w, lector.GetName(i));
        }
        return tipos;
    }

    static void Fila(BinaryWriter w, NpgsqlDataReader lector, char[] tipos)
    {
        w.Write((byte)0xD1);
        for (int i = 0; i < tipos.Length; ++i)
        {
            object valor = lector.GetValue(i);
            bool nulo = valor is DBNull;
            switch (tipos[i])
            {
                case '2': w.Write((byte)(nulo ? 0 : 2)); if (!nulo) w.Write((short)valor); break;
                case '4': w.Write((byte)(nulo ? 0 : 4)); if (!nulo) w.Write((int)valor); break;
                case '8': w.Write((byte)(nulo ? 0 : 8)); if (!nulo) w.Write((long)valor); break;
                case 'f': w.Write((byte)(nulo ? 0 : 8)); if (!nulo) w.Write(Convert.ToDouble(valor)); break;
                default: // PLP: total length, one chunk, terminator
                    if (nulo) { w.Write(ulong.MaxValue); break; }
                    byte[] bytes = valor as byte[] ?? Encoding.Unicode.GetBytes(Convert.ToString(valor, CultureInfo.InvariantCulture));
                    w.Write((long)bytes.Length);
                    if (bytes.Length > 0) { w.Write(bytes.Length); w.Write(bytes); }
                    w.Write(0);
                    break;
            }
        }
    }
}
