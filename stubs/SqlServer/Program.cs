// Stand-in for Microsoft SQL Server (written for this project, SQLite underneath):
// listens on 127.0.0.1:<port>, one thread per client connection speaking TDS 7.4 without TLS.
// Usage: SqlServer <port> <data folder>
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn;

static class Program
{
    static int lastSpid = 50;

    static int Main(string[] args)
    {
        if (args.Length < 2 || !int.TryParse(args[0], out int port))
        {
            Console.Error.WriteLine("usage: SqlServer <port> <data folder>");
            return 2;
        }
        Engine.DataDir = Path.GetFullPath(args[1]);
        Directory.CreateDirectory(Engine.DataDir);
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"listening on 127.0.0.1:{port} (data in {Engine.DataDir})");
        Console.Out.Flush();
        while (true)
        {
            var client = listener.AcceptTcpClient();
            int spid = Interlocked.Increment(ref lastSpid);
            new Thread(() => new Session(client, spid).Run()) { IsBackground = true }.Start();
        }
    }
}

sealed class Session
{
    readonly TcpClient client;
    readonly NetworkStream stream;
    readonly int spid;
    int packetSize = Tds.DefaultPacketSize;
    Engine engine;

    public Session(TcpClient client, int spid)
    {
        this.client = client;
        this.spid = spid;
        client.NoDelay = true;
        stream = client.GetStream();
    }

    public void Run()
    {
        try
        {
            while (true)
            {
                var msg = Tds.ReadMessage(stream);
                if (msg == null) break;
                var (type, status, data) = msg.Value;
                if ((status & 0x08) != 0) engine?.Reset(); // sp_reset_connection
                switch (type)
                {
                    case 0x12: Send(PreLogin()); break;
                    case 0x10: Send(Login(data)); break;
                    case 0x01: Send(WithAttention(() => Batch(data))); break;
                    case 0x03: Send(WithAttention(() => Rpc(data))); break;
                    case 0x0E: Send(WithAttention(() => Transaction(data))); break;
                    case 0x06: Send(Attention()); break;
                    default:
                        var r = new Reply();
                        r.Error(50000, $"TDS packet type {type} is not supported by the SQL Server stand-in.");
                        Send(r.Finish());
                        break;
                }
            }
        }
        catch (Exception e) when (e is IOException or SocketException or ObjectDisposedException) { }
        catch (Exception e) { Console.Error.WriteLine($"session {spid}: {e}"); }
        finally
        {
            engine?.Dispose();
            client.Close();
        }
    }

    /// <summary>
    /// Runs a request on a worker while this thread watches the socket: an attention packet (cancel, command timeout)
    /// interrupts SQLite, and the reply then ends with DONE_ATTN.
    /// </summary>
    byte[] WithAttention(Func<byte[]> work)
    {
        var task = Task.Run(work);
        bool attention = false;
        while (!task.Wait(20))
        {
            if (client.Available == 0) continue;
            var msg = Tds.ReadMessage(stream);
            if (msg == null) { engine?.Interrupt(); break; }
            if (msg.Value.Type == 0x06) { attention = true; engine?.Interrupt(); }
        }
        var data = task.Result;
        if (!attention) return data;
        var attn = Attention();
        var all = new byte[data.Length + attn.Length];
        data.CopyTo(all, 0); attn.CopyTo(all, data.Length);
        return all;
    }

    void Send(byte[] data) => Tds.WriteMessage(stream, 0x04, data, packetSize, spid);

    static byte[] PreLogin()
    {
        // options: VERSION, ENCRYPTION (NOT_SUP), INSTOPT, THREADID, MARS (off); then their data
        var opts = new (byte Token, byte[] Data)[]
        {
            (0, new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }),
            (1, new byte[] { 2 }),
            (2, new byte[] { 0 }),
            (3, new byte[] { 0, 0, 0, 0 }),
            (4, new byte[] { 0 }),
        };
        var ms = new MemoryStream();
        int offset = opts.Length * 5 + 1;
        foreach (var (token, d) in opts)
        {
            ms.WriteByte(token);
            ms.WriteByte((byte)(offset >> 8)); ms.WriteByte((byte)offset);
            ms.WriteByte((byte)(d.Length >> 8)); ms.WriteByte((byte)d.Length);
            offset += d.Length;
        }
        ms.WriteByte(0xFF);
        foreach (var (_, d) in opts) ms.Write(d);
        return ms.ToArray();
    }

    byte[] Login(byte[] data)
    {
        var r = new TdsReader(data);
        int requested = BitConverter.ToInt32(data, 8);
        string Field(int at)
        {
            int off = BitConverter.ToUInt16(data, at), len = BitConverter.ToUInt16(data, at + 2);
            return len == 0 ? "" : Encoding.Unicode.GetString(data, off, len * 2);
        }
        string database = Field(68);
        var reply = new Reply();
        try
        {
            engine = new Engine(database);
        }
        catch (Exception e)
        {
            reply.Error(4060, $"Cannot open database \"{database}\" requested by the login. {e.Message}", 14);
            return reply.Finish();
        }
        reply.EnvChange(1, engine.DbName, "master");
        reply.CollationChange();
        reply.EnvChange(2, "us_english", "");
        reply.LoginAck();
        if (requested >= 512 && requested <= 32767) packetSize = requested;
        reply.EnvChange(4, packetSize.ToString(), Tds.DefaultPacketSize.ToString());
        reply.Done(0, 0, false);
        var bytes = reply.Finish();
        return bytes;
    }

    byte[] Batch(byte[] data)
    {
        var reply = new Reply();
        var r = new TdsReader(data);
        r.SkipAllHeaders();
        string sql = Encoding.Unicode.GetString(data, r.Pos, data.Length - r.Pos);
        Guard(reply, () => engine.ExecuteBatch(sql, null, reply));
        return reply.Finish();
    }

    static readonly Dictionary<int, string> ProcIds = new()
    {
        [10] = "sp_executesql"
    };

    byte[] Rpc(byte[] data)
    {
        var reply = new Reply { Rpc = true };
        Guard(reply, () =>
        {
            var r = new TdsReader(data);
            r.SkipAllHeaders();
            ushort nameLen = r.UInt16();
            string proc = nameLen == 0xFFFF ? (ProcIds.TryGetValue(r.UInt16(), out var p) ? p : "?") : r.Ucs2(nameLen);
            r.UInt16(); // option flags
            var args = new List<(string, object)>();
            while (r.More)
            {
                string name = r.BVarchar();
                r.Byte(); // status flags
                args.Add((name.Length == 0 ? null : name, r.TypedValue()));
            }
            engine.CallProcedure(proc, args, reply);
        });
        return reply.Finish();
    }

    byte[] Transaction(byte[] data)
    {
        var reply = new Reply();
        Guard(reply, () =>
        {
            var r = new TdsReader(data);
            r.SkipAllHeaders();
            ushort request = r.UInt16();
            switch (request)
            {
                case 5: // begin
                    engine.BeginTran(reply);
                    break;
                case 7: // commit
                    engine.CommitTran(reply);
                    break;
                case 8: // rollback
                    engine.RollbackTran(reply);
                    break;
            }
            reply.Done(0, 0, false);
        });
        return reply.Finish();
    }

    static byte[] Attention()
    {
        // DONE with DONE_ATTN
        var ms = new MemoryStream();
        var w = new BinaryWriter(ms);
        w.Write((byte)0xFD); w.Write((ushort)0x20); w.Write((ushort)0); w.Write(0L);
        return ms.ToArray();
    }

    void Guard(Reply reply, Action action)
    {
        try { action(); engine?.SyncTransaction(reply); }
        catch (SqlError e) { reply.Error(e.Number, e.Message); }
        catch (Exception e) when (e is not IOException)
        {
            Console.Error.WriteLine(e);
            reply.Error(50000, "SQL Server stand-in: " + e.Message);
        }
    }
}
