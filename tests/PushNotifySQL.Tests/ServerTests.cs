using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Configuration;
using Xunit;

// Settings and connection, server time, logging, and the authorized-users dialog.
[Collection("sql")]
public class ServerTests
{
    private readonly GlbLibSrv lib;

    public ServerTests(SqlServerFixture server)
    {
        lib = Db.Open(server);
    }

    private string LastLogLine(GlbLibSrv l)
    {
        return File.ReadAllLines(l.ProgramPath + "Source\\Chatlog").Last();
    }

    [Fact]
    public void SettingsAreReadAndTheLibraryConnects()
    {
        XmlSettingsStore store = new XmlSettingsStore();
        store.WriteSetting("Ayarlar", "ServerName", lib.ServerName);
        store.WriteSetting("Ayarlar", "DatabaseName", lib.DatabaseName);
        store.WriteSetting("Ayarlar", "Sqluser", "sa");
        store.WriteSetting("Ayarlar", "Sqlpass", "gizli");
        GlbLibSrv caller = new GlbLibSrv { ProgramPath = lib.ProgramPath };
        caller.XmlDegerYaz("Ayarlar", "CompanyId", "1");
        caller.XmlDegerYaz("Ayarlar", "DefKasaID", "4");
        Assert.True(caller.GetSystemIni());
        Assert.Equal(new object[] { lib.ServerName, lib.DatabaseName, "sa", "gizli", 1, 4 },
            new object[] { caller.ServerName, caller.DatabaseName, caller.Sqluser, caller.Sqlpass, caller.Companyid, caller.VCashID });
        Assert.True(caller.Connectdb());
        Assert.Equal(new object[] { 7, "TL" }, new object[] { caller.Cperiodid, caller.SystemDoviz });
    }

    [Fact]
    public void FailedConnectionIsReportedAndLogged()
    {
        TcpListener hangUp = new TcpListener(IPAddress.Loopback, 0);   // a server that hangs up at once
        hangUp.Start();
        Task.Run(() => { try { while (true) hangUp.AcceptTcpClient().Close(); } catch (Exception) { } });
        GlbLibSrv caller = new GlbLibSrv
        {
            ServerName = "127.0.0.1," + ((IPEndPoint)hangUp.LocalEndpoint).Port, DatabaseName = "x", Sqluser = "sa", Sqlpass = "x", ProgramPath = lib.ProgramPath,
        };
        Assert.False(caller.Connectdb());
        Assert.False(caller.BuildDataSet("SELECT 1", "T", new DataSet()));
        hangUp.Stop();
        Assert.NotEqual("", caller.ConHata);
        Assert.Contains("Connectdb", File.ReadAllText(caller.ProgramPath + "Source\\Chatlog"));
    }

    [Fact]
    public void ConnectingAgainClosesThePreviousConnection()
    {
        var before = lib.dbGlobal;
        Assert.True(lib.Connectdb());
        Assert.Equal(new[] { ConnectionState.Closed, ConnectionState.Open }, new[] { before.State, lib.dbGlobal.State });
    }

    [Fact]
    public void ServerTimeComesFromTheServer()
    {
        Assert.InRange(lib.GetRealSrvDate(), DateTime.Now.AddSeconds(-5), DateTime.Now.AddSeconds(5));
        DateTime time = lib.GetDateTime();
        Assert.InRange(time, DateTime.Now.AddSeconds(-5), DateTime.Now.AddSeconds(5));
        Assert.Equal(0, time.Millisecond);
        Assert.Equal(time.Date, lib.GetDate());
    }

    [Fact]
    public void OffsetOfAnotherHourIsTakenAgainFromTheServer()
    {
        lib.ServerZamanAldi = true;
        lib.ServerSnFarki = 7200;
        Assert.InRange(lib.GetDateTime(), DateTime.Now.AddSeconds(-5), DateTime.Now.AddSeconds(5));
    }

    [Fact]
    public void LogLineIsWrittenWithItsTime()
    {
        lib.WriteLog("Deneme kaydı");
        Assert.Matches(@"^\d\d\.\d\d\.\d{4} \d\d:\d\d:\d\d: Deneme kaydı$", LastLogLine(lib));
    }

    [Fact]
    public void LoggedTransportErrorReconnects()
    {
        var before = lib.dbGlobal;
        lib.WriteLog("A transport-level error has occurred when receiving results from the server.");
        Assert.NotSame(before, lib.dbGlobal);
        Assert.Equal(new[] { ConnectionState.Closed, ConnectionState.Open }, new[] { before.State, lib.dbGlobal.State });
    }

    [Fact]
    public void AuthorizedUsersDialogListsActiveUsersAsNameEqualsId()
    {
        using (PushBulletSQL.frmUnAutUsers form = new PushBulletSQL.frmUnAutUsers { SrvLib = lib })
        {
            form.KullaniciYukle();
            Assert.Equal(new[] { "Ali = 1", "Deniz = 4" }, form.chkDestUserList.Items.Cast<string>());
        }
    }
}
