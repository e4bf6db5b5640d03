/*
 * Runs brirevan_twain's transfer methods against live FTP and SFTP servers, whose host, users,
 * passwords, folders and host key fingerprints come from environment variables. One test uploads a
 * file, lists it, downloads it and deletes it, checking both the answers and the server folder on
 * disk; the others check that an unknown type, a wrong password, a foreign host key and a missing
 * file give error answers.
 */
using System;
using System.IO;
using Xunit;

namespace SOLVEDOR.Tests
{
    // Against the FTP server and sshd that .ci/servers starts, and the environment variables that it sets.
    public class FileTransferTests
    {
        static readonly string Host = Environment.GetEnvironmentVariable("TRANSFER_HOST");

        // The user, the password, the remote folder, that folder on this machine, and the host key's fingerprint.
        static (string user, string password, string remote, string local, string fingerprint) Server(string type)
        {
            // Any type other than exactly "FTP", such as "SFTP2222", reads the SFTP_ variables.
            string prefix = type == "FTP" ? "FTP_" : "SFTP_";
            string root = Environment.GetEnvironmentVariable(prefix + "ROOT");
            // For FTP the server's "/" is the ROOT folder itself, as the disk check after
            // uploading to "/" shows; SFTP paths are absolute, so ROOT is both the remote and the
            // local folder.
            return (Environment.GetEnvironmentVariable(prefix + "USER"), Environment.GetEnvironmentVariable(prefix + "PASSWORD"),
                type == "FTP" ? "/" : root, root, Environment.GetEnvironmentVariable(prefix + "FINGERPRINT"));
        }

        [Theory]
        [InlineData("FTP")]
        [InlineData("SFTP2222")]
        public void AFileGoesUpIsListedComesDownAndIsDeleted(string type)
        {
            var server = Server(type);
            // The name is fresh on each run, so a file left by a failed run cannot make the
            // listing or delete checks pass.
            string name = "belge-" + Guid.NewGuid().ToString("N") + ".pdf";
            string local = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName, name);
            // The 200000 seeded random bytes span several 32768-byte chunks of the stub's copy
            // loop, so the byte comparison catches a lost or reordered chunk.
            byte[] content = new byte[200000];
            new Random(1).NextBytes(content);
            File.WriteAllBytes(local, content);
            brirevan_twain scan = new brirevan_twain();
            string response;

            Assert.Equal("0", scan.ftpGonder(type, Host, server.user, server.password, server.remote, local, server.fingerprint, false));
            Assert.Equal(content, File.ReadAllBytes(Path.Combine(server.local, name)));
            // The "*" filter lists everything and "-" lists only files, so the name followed by
            // ';' appears in both, while "D" lists only folders, so the name must not appear
            // there.
            Assert.Contains(name + ";", scan.getDirectoryList(type, Host, server.user, server.password, server.remote, "*", out response, server.fingerprint));
            Assert.Contains(name + ";", scan.getDirectoryList(type, Host, server.user, server.password, server.remote, "-", out response, server.fingerprint));
            Assert.DoesNotContain(name, scan.getDirectoryList(type, Host, server.user, server.password, server.remote, "D", out response, server.fingerprint));
            // getFile returns the local path it saved to and sets response to "0".
            string downloaded = scan.getFile(type, Host, server.user, server.password, server.remote, name, out response, server.fingerprint, "false");
            Assert.Equal("0", response);
            Assert.Equal(content, File.ReadAllBytes(downloaded));
            Assert.Equal("0", scan.deleteFile(type, Host, server.user, server.password, server.remote, name, out response, server.fingerprint));
            Assert.False(File.Exists(Path.Combine(server.local, name)));
        }

        [Fact]
        public void AnUnknownTransferTypeOrAWrongPasswordIsRefused()
        {
            var server = Server("FTP");
            brirevan_twain scan = new brirevan_twain();
            string response;
            // An unknown type gives a message starting with this fixed text, and a wrong password
            // gives a listing starting "HATA : " with response "1".
            Assert.StartsWith("Belge sunucuya kayıt edilemedi.", scan.ftpGonder("HTTP", Host, server.user, server.password, "/", "belge.pdf", null, false));
            Assert.StartsWith("HATA : ", scan.getDirectoryList("FTP", Host, server.user, "yanlis", "/", "*", out response, null));
            Assert.Equal("1", response);
        }

        [Fact]
        public void SftpRefusesAHostKeyWithAnotherFingerprint()
        {
            var server = Server("SFTP2222");
            string response;
            // The fingerprint has the right form, but its hash is not the server key's, so the
            // host key check refuses the connection.
            string list = new brirevan_twain().getDirectoryList("SFTP2222", Host, server.user, server.password, server.remote, "*", out response,
                "ssh-ed25519 255 " + Convert.ToBase64String(new byte[32]).TrimEnd('='));
            Assert.StartsWith("HATA : ", list);
            Assert.Equal("1", response);
        }

        [Fact]
        public void GetFileOfAMissingFileAnswersOne()
        {
            var server = Server("FTP");
            string response;
            Assert.StartsWith("HATA : ", new brirevan_twain().getFile("FTP", Host, server.user, server.password, "/", "yok.pdf", out response, null, "false"));
            Assert.Equal("1", response);
        }
    }
}
