// SQL Server stand-in: a small TDS 7.4 server on 127.0.0.1:1433 that hands the SQL it is sent to SQLite.
// It serves what TestDataTableAdapter sends (prelogin, login with AttachDBFilename, SQL batches, RPCs)
// and no more; each attached database file is a SQLite file, made from the schema file given at start.
namespace SqlServer {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;
    using Microsoft.Data.Sqlite;

    /// <summary>
    ///Starts the stand-in: dotnet run --project stubs/SqlServer -- src/PerfTest.sql
    ///</summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            Start(args[0]);
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:1433");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        ///Listens on 127.0.0.1:1433 and serves each connection on a thread of its own.
        ///</summary>
        public static void Start(string schemaFile)
        {
            Session.Schema = File.ReadAllText(schemaFile);
            TcpListener listener = new TcpListener(IPAddress.Loopback, 1433);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    Session session = new Session(listener.AcceptTcpClient().GetStream());
                    new Thread(session.Run) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }
    }

    /// <summary>
    ///One client connection: reads its TDS messages and answers them from an in-memory SQLite connection.
    ///</summary>
    internal class Session
    {
        internal static string Schema;

        private static object m_createLock = new object();

        private static byte[] m_collation = new byte[] { 9, 4, 0xD0, 0, 0x34 };

        private Stream m_stream;

        private SqliteConnection m_database = new SqliteConnection("Data Source=:memory:");

        private MemoryStream m_answer = new MemoryStream();

        private BinaryWriter m_writer;

        public Session(Stream stream)
        {
            m_stream = stream;
            m_writer = new BinaryWriter(m_answer);
            m_database.Open();
        }

        public void Run()
        {
            try
            {
                while (true)
                {
                    byte type;
                    byte[] message = ReadMessage(out type);
                    BinaryReader reader = new BinaryReader(new MemoryStream(message));
                    switch (type)
                    {
                        case 0x12:
                            // PRELOGIN: VERSION 16.0, ENCRYPTION 2 (not supported)
                            m_writer.Write(new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 16, 0, 0, 0, 0, 0, 2 });
                            break;
                        case 0x10:
                            Login(message);
                            break;
                        case 0x01:
                            reader.ReadBytes(reader.ReadInt32() - 4);
                            // The batch text reaches SQLite unchanged, so only SQL that SQLite
                            // also accepts will run; SQL Server runs Transact-SQL.
                            Execute(new SqliteCommand(Encoding.Unicode.GetString(reader.ReadBytes(message.Length)), m_database), false, null);
                            break;
                        case 0x03:
                            reader.ReadBytes(reader.ReadInt32() - 4);
                            Call(reader);
                            break;
                    }
                    Send();
                }
            }
            catch (IOException)
            {
                // the client closed the connection
            }
            finally
            {
                m_stream.Dispose();
                m_database.Dispose();
            }
        }

        /// <summary>
        ///Reads the packets of one message and returns their joined data.
        ///</summary>
        private byte[] ReadMessage(out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            do
            {
                m_stream.ReadExactly(header);
                byte[] data = new byte[(header[2] << 8 | header[3]) - 8];
                m_stream.ReadExactly(data);
                message.Write(data);
            }
            while ((header[1] & 1) == 0);
            type = header[0];
            return message.ToArray();
        }

        /// <summary>
        ///Sends the answer written so far in packets of at most 4096 bytes.
        ///</summary>
        private void Send()
        {
            byte[] data = m_answer.ToArray();
            int offset = 0;
            do
            {
                int length = Math.Min(4088, data.Length - offset);
                byte last = (byte)(offset + length == data.Length ? 1 : 0);
                m_stream.Write(new byte[] { 4, last, (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, 1, 0 });
                m_stream.Write(data, offset, length);
                offset += length;
            }
            while (offset < data.Length);
            m_answer.SetLength(0);
        }

        /// <summary>
        ///LOGIN7: attaches the AttachDBFilename file as dbo, creating it from the schema where it is missing.
        ///</summary>
        private void Login(byte[] message)
        {
            // Only the AttachDBFilename field of the login is read; the user, password and
            // integrated-security data are ignored and every login succeeds, whereas SQL Server
            // refuses logins it cannot authenticate.
            int length = BitConverter.ToUInt16(message, 84);
            string file = Encoding.Unicode.GetString(message, BitConverter.ToUInt16(message, 82), length * 2).Replace('\\', '/');
            string database = "master";
            if (length > 0)
            {
                lock (m_createLock)
                {
                    // A missing file is created here from the schema, whereas SQL Server fails the
                    // login when the AttachDBFilename file does not exist.
                    if (!File.Exists(file))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(file));
                        using (SqliteConnection created = new SqliteConnection("Data Source=" + file))
                        {
                            created.Open();
                            new SqliteCommand(Schema, created).ExecuteNonQuery();
                        }
                    }
                }
                SqliteCommand attach = new SqliteCommand("ATTACH DATABASE @file AS dbo", m_database);
                attach.Parameters.AddWithValue("@file", file);
                attach.ExecuteNonQuery();
                database = Path.GetFileNameWithoutExtension(file);
            }
            EnvChange(1, database, "master");
            m_writer.Write(new byte[] { 0xE3, 8, 0, 7, 5 });
            m_writer.Write(m_collation);
            m_writer.Write((byte)0);
            EnvChange(4, "4096", "4096");
            m_writer.Write((byte)0xAD);
            m_writer.Write((ushort)(1 + 4 + 1 + 2 * "SqlServer stand-in".Length + 4));
            m_writer.Write(new byte[] { 1, 0x74, 0, 0, 4 });
            WriteText("SqlServer stand-in");
            m_writer.Write(new byte[] { 16, 0, 0, 0 });
            Done(0xFD, 0, 0);
        }

        /// <summary>
        ///RPC: sp_executesql (proc id 10) runs its @stmt, any other name a stored procedure of the database.
        ///</summary>
        private void Call(BinaryReader reader)
        {
            ushort nameLength = reader.ReadUInt16();
            string procedure = nameLength == 0xFFFF ? null : Encoding.Unicode.GetString(reader.ReadBytes(nameLength * 2));
            reader.ReadBytes(nameLength == 0xFFFF ? 4 : 2);
            List<SqliteParameter> parameters = new List<SqliteParameter>();
            while (reader.BaseStream.Position < reader.BaseStream.Length)
            {
                string name = Encoding.Unicode.GetString(reader.ReadBytes(reader.ReadByte() * 2));
                reader.ReadByte();
                parameters.Add(new SqliteParameter(name, ReadValue(reader)));
            }
            SqliteCommand command = new SqliteCommand(null, m_database);
            if (procedure == null)
            {
                command.CommandText = (string)parameters[0].Value;
                parameters.RemoveRange(0, 2);
            }
            command.Parameters.AddRange(parameters);
            Execute(command, true, procedure);
        }

        /// <summary>
        ///Reads one RPC parameter value: NVARCHAR, VARCHAR or DATETIMN.
        ///</summary>
        private static object ReadValue(BinaryReader reader)
        {
            byte type = reader.ReadByte();
            if (type == 0x6F)
            {
                reader.ReadByte();
                if (reader.ReadByte() == 0)
                {
                    return DBNull.Value;
                }
                return new DateTime(1900, 1, 1).AddDays(reader.ReadInt32()).AddTicks(reader.ReadUInt32() * 100000L / 3);
            }
            reader.ReadBytes(7);
            ushort length = reader.ReadUInt16();
            if (length == 0xFFFF)
            {
                return DBNull.Value;
            }
            return (type == 0xE7 ? Encoding.Unicode : Encoding.Latin1).GetString(reader.ReadBytes(length));
        }

        /// <summary>
        ///Runs a command, or the body of the named stored procedure, and answers its rows,
        ///or the rows it changed, or its error.
        ///</summary>
        private void Execute(SqliteCommand command, bool rpc, string procedure)
        {
            byte done = (byte)(rpc ? 0xFE : 0xFD);
            long count = 0;
            try
            {
                if (procedure != null)
                {
                    procedure = procedure.Replace("[", "").Replace("]", "").Replace("dbo.", "");
                    SqliteCommand lookup = new SqliteCommand("SELECT body FROM Procedures WHERE name = @name", m_database);
                    lookup.Parameters.AddWithValue("@name", procedure);
                    // Stored procedures are read as SQL text from a Procedures table of the
                    // attached file, with brackets and "dbo." stripped from anywhere in the name;
                    // SQL Server resolves procedures from its own catalog.
                    command.CommandText = (string)lookup.ExecuteScalar() ?? throw new SqliteException("Could not find stored procedure '" + procedure + "'.", 0);
                }
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    byte[] types = new byte[reader.FieldCount];
                    if (types.Length > 0)
                    {
                        m_writer.Write((byte)0x81);
                        m_writer.Write((ushort)types.Length);
                        for (int i = 0; i < types.Length; i++)
                        {
                            string declared = reader.GetDataTypeName(i).ToUpperInvariant();
                            // Every column is reported as int, datetime or nvarchar, based only on
                            // words in the SQLite declared type, and any other type falls to
                            // nvarchar; SQL Server reports each column's real type.
                            types[i] = (byte)(declared.Contains("INT") ? 0x26 : declared.Contains("DATE") || declared.Contains("TIME") ? 0x6F : 0xE7);
                            m_writer.Write(0);
                            m_writer.Write((ushort)1);
                            m_writer.Write(types[i]);
                            if (types[i] == 0xE7)
                            {
                                m_writer.Write((ushort)8000);
                                m_writer.Write(m_collation);
                            }
                            else
                            {
                                m_writer.Write((byte)(types[i] == 0x26 ? 4 : 8));
                            }
                            WriteText(reader.GetName(i));
                        }
                    }
                    while (reader.Read())
                    {
                        m_writer.Write((byte)0xD1);
                        for (int i = 0; i < types.Length; i++)
                        {
                            WriteValue(reader, i, types[i]);
                        }
                        count++;
                    }
                    if (types.Length == 0)
                    {
                        count = reader.RecordsAffected;
                    }
                }
            }
            catch (SqliteException exception)
            {
                Error(exception.Message);
                Done(done, 0x02, 0);
                return;
            }
            if (rpc)
            {
                // An RPC always answers a return status of 0 here, whereas SQL Server returns the
                // procedure's own RETURN value.
                m_writer.Write((byte)0x79);
                m_writer.Write(0);
            }
            Done(done, 0x10, count);
        }

        /// <summary>
        ///Writes one column of a ROW: INTN, DATETIMN or NVARCHAR.
        ///</summary>
        private void WriteValue(SqliteDataReader reader, int i, byte type)
        {
            if (reader.IsDBNull(i))
            {
                if (type == 0xE7)
                {
                    m_writer.Write((ushort)0xFFFF);
                }
                else
                {
                    m_writer.Write((byte)0);
                }
            }
            else if (type == 0x26)
            {
                m_writer.Write((byte)4);
                m_writer.Write(reader.GetInt32(i));
            }
            else if (type == 0x6F)
            {
                DateTime value = reader.GetDateTime(i);
                m_writer.Write((byte)8);
                m_writer.Write((value.Date - new DateTime(1900, 1, 1)).Days);
                m_writer.Write((uint)Math.Round(value.TimeOfDay.Ticks * 3 / 100000.0));
            }
            else
            {
                byte[] text = Encoding.Unicode.GetBytes(reader.GetString(i));
                m_writer.Write((ushort)text.Length);
                m_writer.Write(text);
            }
        }

        private void EnvChange(byte type, string newValue, string oldValue)
        {
            m_writer.Write((byte)0xE3);
            m_writer.Write((ushort)(3 + 2 * (newValue.Length + oldValue.Length)));
            m_writer.Write(type);
            WriteText(newValue);
            WriteText(oldValue);
        }

        /// <summary>
        ///Writes an ERROR token of class 16 with the message.
        ///</summary>
        private void Error(string message)
        {
            m_writer.Write((byte)0xAA);
            m_writer.Write((ushort)(14 + 2 * message.Length));
            // Every error is sent with number 50000 and class 16, whatever caused it; SQL Server
            // reports the number and severity of the actual error.
            m_writer.Write(50000);
            m_writer.Write(new byte[] { 1, 16 });
            m_writer.Write((ushort)message.Length);
            m_writer.Write(Encoding.Unicode.GetBytes(message));
            m_writer.Write(new byte[] { 0, 0, 0, 0, 0, 0 });
        }

        private void Done(byte token, ushort status, long count)
        {
            m_writer.Write(token);
            m_writer.Write(status);
            m_writer.Write((ushort)0);
            m_writer.Write(count);
        }

        /// <summary>
        ///Writes a B_VARCHAR: its length in characters, then UCS-2.
        ///</summary>
        private void WriteText(string text)
        {
            m_writer.Write((byte)text.Length);
            m_writer.Write(Encoding.Unicode.GetBytes(text));
        }
    }
}
