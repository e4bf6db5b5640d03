// Stand-in for WinSCP's .NET assembly, which no registry serves and which drives WinSCP.exe, a Windows program.
// It does the work itself: FTP through the served FluentFTP package, SFTP through the served SSH.NET package.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using FluentFTP;
using Renci.SshNet;

namespace WinSCP
{
    public enum Protocol
    {
        Sftp,
        Ftp
    }

    public enum TransferMode
    {
        Binary
    }

    public class SessionOptions
    {
        public Protocol Protocol { get; set; }
        public string HostName { get; set; }
        public int PortNumber { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string SshHostKeyFingerprint { get; set; }
    }

    public class TransferOptions
    {
        public TransferMode TransferMode { get; set; }
    }

    public class FileTransferProgressEventArgs : EventArgs
    {
        public double OverallProgress { get; internal set; }
    }

    public delegate void FileTransferProgressEventHandler(object sender, FileTransferProgressEventArgs e);

    public class OperationResultBase
    {
        private readonly Exception failure;

        internal OperationResultBase(Exception failure)
        {
            this.failure = failure;
        }

        /// <summary>
        /// This rethrows the operation's own exception, such as an IOException or a client
        /// library's error, whereas WinSCP's Check throws a SessionRemoteException.
        /// </summary>
        public void Check()
        {
            if (failure != null)
                throw failure;
        }
    }

    public class RemoteFileInfo
    {
        public string Name { get; internal set; }
        public char FileType { get; internal set; }
    }

    public class RemoteDirectoryInfo
    {
        public List<RemoteFileInfo> Files { get; } = new List<RemoteFileInfo>();
    }

    public class Session : IDisposable
    {
        private FtpClient ftp;
        private SftpClient sftp;
        private TimeSpan timeout = TimeSpan.FromMinutes(1);

        public event FileTransferProgressEventHandler FileTransferProgress;

        public TimeSpan Timeout
        {
            get { return timeout; }
            set
            {
                timeout = value;
                if (ftp != null)
                    ftp.Config.ReadTimeout = ftp.Config.DataConnectionReadTimeout = (int)value.TotalMilliseconds;
                if (sftp != null)
                    sftp.OperationTimeout = value;
            }
        }

        public void Open(SessionOptions sessionOptions)
        {
            if (sessionOptions == null)
                throw new ArgumentNullException("sessionOptions");

            if (sessionOptions.Protocol == Protocol.Ftp)
            {
                ftp = new FtpClient(sessionOptions.HostName, sessionOptions.UserName, sessionOptions.Password,
                    sessionOptions.PortNumber == 0 ? 21 : sessionOptions.PortNumber);
                ftp.Connect();
            }
            else
            {
                sftp = new SftpClient(sessionOptions.HostName, sessionOptions.PortNumber == 0 ? 22 : sessionOptions.PortNumber,
                    sessionOptions.UserName, sessionOptions.Password);
                sftp.HostKeyReceived += (sender, e) => e.CanTrust = IsFingerprint(e.HostKey, sessionOptions.SshHostKeyFingerprint);
                sftp.Connect();
            }
            Timeout = timeout;
        }

        // A fingerprint as WinSCP's users write it: "ssh-ed25519 255 " and the key's SHA-256 in Base64, or its MD5 in hex pairs.
        private static bool IsFingerprint(byte[] hostKey, string fingerprint)
        {
            if (string.IsNullOrEmpty(fingerprint))
                return false;
            string given = fingerprint.Substring(fingerprint.LastIndexOf(' ') + 1).TrimEnd('=');
            string sha256 = Convert.ToBase64String(SHA256.Create().ComputeHash(hostKey)).TrimEnd('=');
            string md5 = BitConverter.ToString(MD5.Create().ComputeHash(hostKey)).Replace('-', ':');
            return given == sha256 || string.Equals(given, md5, StringComparison.OrdinalIgnoreCase);
        }

        // A remote path that ends in '/' takes the local file's name.
        public OperationResultBase PutFiles(string localPath, string remotePath)
        {
            // Only one literal local file is sent, with no wildcards, remove flag or
            // TransferOptions, all of which WinSCP's PutFiles accepts; the trailing '/' rule
            // matches WinSCP's.
            if (remotePath.EndsWith("/"))
                remotePath += Path.GetFileName(localPath);
            return Run(() =>
            {
                using (Stream source = File.OpenRead(localPath))
                using (Stream target = ftp != null ? ftp.OpenWrite(remotePath) : sftp.Create(remotePath))
                    Copy(source, target);
            });
        }

        /// <summary>
        /// The local path must name a file, whereas WinSCP also accepts a local folder ending in a
        /// backslash and keeps the remote name there.
        /// </summary>
        public OperationResultBase GetFiles(string remotePath, string localPath)
        {
            return Run(() =>
            {
                using (Stream source = ftp != null ? ftp.OpenRead(remotePath) : sftp.OpenRead(remotePath))
                using (Stream target = File.Create(localPath))
                    Copy(source, target);
            });
        }

        public OperationResultBase RemoveFiles(string remotePath)
        {
            return Run(() =>
            {
                if (ftp != null)
                    ftp.DeleteFile(remotePath);
                else
                    sftp.DeleteFile(remotePath);
            });
        }

        public RemoteDirectoryInfo ListDirectory(string path)
        {
            RemoteDirectoryInfo info = new RemoteDirectoryInfo();
            if (ftp != null)
            {
                foreach (FtpListItem item in ftp.GetListing(path))
                    info.Files.Add(new RemoteFileInfo { Name = item.Name, FileType = item.Type == FtpObjectType.Directory ? 'D' : '-' });
            }
            else
            {
                // Here '.' and '..' are left out and every entry is 'D' or '-', whereas WinSCP's
                // ListDirectory keeps a '..' entry and marks links with 'L'.
                foreach (var file in sftp.ListDirectory(path))
                {
                    if (file.Name != "." && file.Name != "..")
                        info.Files.Add(new RemoteFileInfo { Name = file.Name, FileType = file.IsDirectory ? 'D' : '-' });
                }
            }
            return info;
        }

        private void Copy(Stream source, Stream target)
        {
            long length = source.Length, done = 0;
            byte[] buffer = new byte[32768];
            int read;
            while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
            {
                target.Write(buffer, 0, read);
                done += read;
                FileTransferProgress?.Invoke(this, new FileTransferProgressEventArgs { OverallProgress = (double)done / length });
            }
        }

        private static OperationResultBase Run(Action operation)
        {
            try
            {
                operation();
                return new OperationResultBase(null);
            }
            catch (Exception ex)
            {
                return new OperationResultBase(ex);
            }
        }

        public void Dispose()
        {
            if (ftp != null)
                ftp.Dispose();
            if (sftp != null)
                sftp.Dispose();
        }
    }
}
