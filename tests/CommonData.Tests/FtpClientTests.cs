/*
 * Checks FTPClient against a real pyftpdlib server that each test launches as a python3 process on
 * a free loopback port. The server's home folder is a temporary folder, root. Tests put files
 * straight into root on disk, call the client, and then check the result on disk in root or in a
 * second temporary folder, local, which also holds the server script and the downloads. The
 * constructor makes the folders, picks a port, writes and starts the script, and then waits until
 * the port accepts connections. Dispose kills the server and deletes both folders.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace CommonData.Tests
{
    /// <summary>
    /// Job 5: FTPClient against a real FTP server (pyftpdlib, Debian package python3-pyftpdlib)
    /// that the test starts on 127.0.0.1 on a free port and stops afterwards.
    /// </summary>
    public class FtpClientTests : IDisposable
    {
        /// <summary>
        /// These credentials are passed both to the server script's command line and to the client.
        /// </summary>
        private const string User = "silver";
        private const string Password = "segreta";
        /// <summary>
        /// The GUID suffix gives every test instance its own folders, so runs never share files.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "CommonDataFtp_" + Guid.NewGuid().ToString("N"));
        private readonly string local = Path.Combine(Path.GetTempPath(), "CommonDataFtpLocal_" + Guid.NewGuid().ToString("N"));
        private readonly Process server;
        private readonly int port;

        public FtpClientTests()
        {
            Directory.CreateDirectory(root);
            Directory.CreateDirectory(local);
            // Binding to port 0 lets the operating system choose a free port. The listener is
            // stopped again so the Python server can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The fixed interpreter path is tried first; otherwise python3 is looked up on PATH.
            string python = System.IO.File.Exists("/usr/bin/python3") ? "/usr/bin/python3" : "python3";
            // A plain pyftpdlib server for one user with write access. Transfers start in binary
            // mode, as FtpWebRequest asks for with UseBinary (Mono's client sends SIZE without TYPE I).
            string script = "import sys\n"
                + "from pyftpdlib.authorizers import DummyAuthorizer\n"
                + "from pyftpdlib.handlers import FTPHandler\n"
                + "from pyftpdlib.servers import FTPServer\n"
                + "class Handler(FTPHandler):\n"
                + "    def on_login(self, username):\n"
                + "        self._current_type = 'i'\n"
                + "a = DummyAuthorizer()\n"
                + "a.add_user(sys.argv[1], sys.argv[2], sys.argv[3], perm='elradfmwMT')\n"
                + "Handler.authorizer = a\n"
                + "FTPServer(('127.0.0.1', int(sys.argv[4])), Handler).serve_forever()\n";
            // The script is written into local, so Dispose removes it along with the downloads.
            string scriptPath = Path.Combine(local, "server.py");
            System.IO.File.WriteAllText(scriptPath, script);
            // The arguments follow the script's sys.argv order: user, password, root folder, port.
            // The paths are quoted so folders with spaces survive.
            server = Process.Start(new ProcessStartInfo(python,
                "\"" + scriptPath + "\" " + User + " " + Password + " \"" + root + "\" " + port)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });
            // Both output streams are redirected and drained asynchronously by handlers that do
            // nothing, so a full pipe cannot stall the server.
            server.OutputDataReceived += (s, e) => { };
            server.ErrorDataReceived += (s, e) => { };
            server.BeginOutputReadLine();
            server.BeginErrorReadLine();
            // Tries to connect every 100 ms until a connection succeeds. It throws once more than
            // 100 attempts have failed (about 10 s) or as soon as the process has exited.
            for (int i = 0; ; i++)
            {
                try
                {
                    using (var c = new TcpClient()) { c.Connect(IPAddress.Loopback, port); }
                    break;
                }
                catch (SocketException)
                {
                    if (i > 100 || server.HasExited) throw new InvalidOperationException("The FTP server (python3-pyftpdlib) did not start");
                    Thread.Sleep(100);
                }
            }
        }

        public void Dispose()
        {
            // The server is killed only if it is still running, with up to 5 s allowed for it to
            // exit. InvalidOperationException from the Process calls is swallowed so the folders
            // are still deleted.
            try { if (!server.HasExited) server.Kill(); server.WaitForExit(5000); } catch (InvalidOperationException) { }
            server.Dispose();
            Directory.Delete(root, true);
            Directory.Delete(local, true);
        }

        private FTPClient Client() { return new FTPClient("127.0.0.1:" + port, User, Password, true); }

        /// <summary>
        /// Writes straight into the server's folder, bypassing FTP, so only the client operation
        /// under test goes over the wire.
        /// </summary>
        private void PutOnServer(string name, string text) { System.IO.File.WriteAllText(Path.Combine(root, name), text); }

        [Fact]
        public void DownloadsAFileFromTheServer()
        {
            PutOnServer("ordine.txt", "ordine 42");
            string target = Path.Combine(local, "ordine.txt");
            Client().DownloadFile("ordine.txt", target);
            Assert.Equal("ordine 42", System.IO.File.ReadAllText(target));
        }

        [Fact]
        public void ListsTheFolderByNameAndInDetail()
        {
            PutOnServer("a.jpg", "12345");
            PutOnServer("b.jpg", "1");
            var client = Client();

            // Each line is followed by the separator, so the list ends with an empty entry.
            Assert.Equal(new[] { "", "a.jpg", "b.jpg" }, client.directoryListSimple("").OrderBy(x => x));
            string[] dettaglio = client.directoryListDetailed("");
            // The file "12345" is 5 bytes long, so its detailed listing line carries " 5 " as well
            // as the name.
            Assert.Contains(dettaglio, x => x.EndsWith(" a.jpg") && x.Contains(" 5 "));
            // Listing a missing folder gives the same single empty entry as the wrong-password
            // case below.
            Assert.Equal(new[] { "" }, client.directoryListSimple("manca/"));
        }

        [Fact]
        public void RenamesDeletesAndMakesFolders()
        {
            PutOnServer("vecchio.txt", "x");
            var client = Client();
            client.rename("vecchio.txt", "nuovo.txt");
            Assert.True(System.IO.File.Exists(Path.Combine(root, "nuovo.txt")));
            Assert.False(System.IO.File.Exists(Path.Combine(root, "vecchio.txt")));

            client.delete("nuovo.txt");
            Assert.False(System.IO.File.Exists(Path.Combine(root, "nuovo.txt")));

            // createDirectory returns the folder name when it creates the folder, and an empty
            // string when the folder already exists.
            Assert.Equal("ordini", client.createDirectory("ordini"));
            Assert.True(Directory.Exists(Path.Combine(root, "ordini")));
            Assert.Equal("", client.createDirectory("ordini")); // already there
        }

        [Fact]
        public void GivesTheSizeAndDateOfARemoteFile()
        {
            PutOnServer("foto.jpg", "0123456789");
            var quando = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);
            // The timestamp is set on the disk file, so the server reports a known modification
            // time.
            System.IO.File.SetLastWriteTimeUtc(Path.Combine(root, "foto.jpg"), quando);
            var client = Client();

            Assert.Equal("10", client.getFileSize("foto.jpg"));
            // Either the UTC or the local rendering of that time is accepted, in yyyyMMddHHmmss
            // form.
            Assert.Contains(client.getFileCreatedDateTime("foto.jpg"),
                new[] { quando.ToString("yyyyMMddHHmmss"), quando.ToLocalTime().ToString("yyyyMMddHHmmss") });

            // A missing file gives an empty answer, and a failed download writes nothing.
            Assert.Equal("", client.getFileSize("manca.jpg"));
            client.DownloadFile("manca.jpg", Path.Combine(local, "manca.jpg"));
            Assert.False(System.IO.File.Exists(Path.Combine(local, "manca.jpg")));
        }

        [Fact]
        public void AWrongPasswordGetsNothing()
        {
            PutOnServer("ordine.txt", "ordine 42");
            // A wrong password makes every call come back empty: the listing is just one empty
            // entry, and the download creates no file.
            var client = new FTPClient("127.0.0.1:" + port, User, "sbagliata", true);
            Assert.Equal(new[] { "" }, client.directoryListSimple(""));
            client.DownloadFile("ordine.txt", Path.Combine(local, "ordine.txt"));
            Assert.False(System.IO.File.Exists(Path.Combine(local, "ordine.txt")));
        }
    }
}
