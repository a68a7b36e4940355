/*
 * Stand-in for the DMCStack library (namespaces DMCStack.MediaServer, .MediaServerAggregation,
 * .Formats): media servers are the Server entries of devices.xml, and a server's library is the
 * media files under its Folder. Each server serves its items over HTTP on its address and Port,
 * at the addresses ResolutionSelector gives out.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using DMCStack.Common;
using DMCStack.Formats;
using DMCStack.MediaServer;
using DMCStack.Utils;

namespace DMCStack.MediaServer
{
    public interface IServerManagerCallback
    {
        void ServerAdded(Server s);
        void ServerRemoved(Server s);
        void ServerSearchComplete();
    }

    public interface IServerManager
    {
        ICollection<IServerManagerCallback> Observers { get; }
        void FindServers();
        void ReportRemoval(Server s);
    }

    public class ServerManager : IServerManager
    {
        private readonly DeviceSearch<Server, IServerManagerCallback> search =
            new DeviceSearch<Server, IServerManagerCallback>("Server", e => new Server(e));

        public ICollection<IServerManagerCallback> Observers { get { return search.Observers; } }

        public void FindServers()
        {
            search.Find((o, s) => o.ServerAdded(s), o => o.ServerSearchComplete());
        }

        public void ReportRemoval(Server s)
        {
            search.Remove(s.UniqueDeviceName, s, (o, d) => o.ServerRemoved(d));
        }
    }

    public class Server
    {
        internal Server(XElement e)
        {
            Name = (string)e.Attribute("Name") ?? "";
            UniqueDeviceName = (string)e.Attribute("UniqueDeviceName") ?? "";
            IPAddress = IPAddress.Parse((string)e.Attribute("IPAddress"));
            Folder = Path.Combine(Devices.BaseDirectory, (string)e.Attribute("Folder"));
            Port = (int?)e.Attribute("Port") ?? 80;
            ItemServer.Start(this);
        }

        public string Name { get; private set; }
        public string UniqueDeviceName { get; private set; }
        public IPAddress IPAddress { get; private set; }
        internal string Folder { get; private set; }
        internal int Port { get; private set; }

        /// <summary>True while the server is in the devices file and its folder exists.</summary>
        public bool IsValid()
        {
            return Devices.Read("Server").Any(e => (string)e.Attribute("UniqueDeviceName") == UniqueDeviceName) && Directory.Exists(Folder);
        }
    }
}

namespace DMCStack.MediaServerAggregation
{
    public delegate void AggregationCompleted(Server server);

    public class LibraryAggregationEventArgs : EventArgs
    {
        public LibraryAggregationEventArgs(LibraryContainer item) { NewItem = item; }

        public LibraryContainer NewItem { get; private set; }
    }

    /// <summary>Walks servers' folders, each on its own worker thread.</summary>
    public class LibraryAggregation
    {
        private class Scan { public Server Server; public volatile bool Stop; }

        private readonly List<Scan> scans = new List<Scan>();

        public event EventHandler<LibraryAggregationEventArgs> ItemAdded;
        // Never raised: every scan reports all items again and callers drop those not reported.
        public event EventHandler<LibraryAggregationEventArgs> ItemRemoved { add { } remove { } }
        public event AggregationCompleted AggregationCompleted;

        /// <summary>Raises ItemAdded for every media file of the server, then AggregationCompleted once.</summary>
        public void StartAggregation(Server s)
        {
            Scan scan = new Scan { Server = s };
            lock (scans)
                scans.Add(scan);
            ThreadPool.QueueUserWorkItem(_ => Run(scan));
        }

        public void StopAggregation(Server s, bool b)
        {
            lock (scans)
                foreach (Scan scan in scans.Where(c => c.Server.UniqueDeviceName == s.UniqueDeviceName))
                    scan.Stop = true;
        }

        // The stand-in keeps no library cache (every scan walks the folder anew): nothing to clear.
        public void ClearServer(Server s, bool b) { }

        public void ClearAll(bool b) { }

        public bool IsProcessing()
        {
            lock (scans)
                return scans.Count > 0;
        }

        /// <summary>True when the item's file is still on its server.</summary>
        public bool ThreadProc2(PlayListItem item)
        {
            return File.Exists(item.LibraryContainer.FilePath);
        }

        private void Run(Scan scan)
        {
            try
            {
                string folder = scan.Server.Folder;
                foreach (string file in Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories))
                {
                    if (scan.Stop)
                        break;
                    LibraryContainer item = MediaFile.Read(scan.Server, file.Substring(folder.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
                    EventHandler<LibraryAggregationEventArgs> added = ItemAdded;
                    if (item != null && added != null)
                        added(this, new LibraryAggregationEventArgs(item));
                }
            }
            catch (Exception ex)
            {
                FileLogger.Instance.Log(LogLevel.Error, ex);
            }
            finally
            {
                lock (scans)
                    scans.Remove(scan);
                try
                {
                    AggregationCompleted completed = AggregationCompleted;
                    if (completed != null)
                        completed(scan.Server);
                }
                catch (Exception ex)
                {
                    FileLogger.Instance.Log(LogLevel.Error, ex);
                }
            }
        }
    }

    /// <summary>Makes a library item from a file: kind by extension, sizes and times read from the file.</summary>
    internal static class MediaFile
    {
        private static readonly string[] Videos = { ".avi", ".mp4", ".m4v", ".mov", ".mkv", ".mpg", ".mpeg", ".wmv", ".wtv" };
        private static readonly string[] Photos = { ".jpg", ".jpeg", ".png", ".gif", ".bmp" };
        private static readonly string[] Music = { ".mp3", ".wav", ".wma", ".m4a", ".flac" };

        internal static LibraryContainer Read(Server server, string relativePath)
        {
            string ext = Path.GetExtension(relativePath).ToLowerInvariant();
            if (!Videos.Contains(ext) && !Photos.Contains(ext) && !Music.Contains(ext))
                return null;
            LibraryContainer item = new LibraryContainer(server, relativePath.Replace(Path.DirectorySeparatorChar, '/'));
            FileInfo info = new FileInfo(item.FilePath);
            item.IsVideoItem = Videos.Contains(ext);
            item.IsPhotoItem = Photos.Contains(ext);
            item.IsMusicItem = Music.Contains(ext);
            item.Type = (item.IsVideoItem ? "video/" : item.IsPhotoItem ? "image/" : "audio/") + ext.Substring(1);
            item.Title = Path.GetFileNameWithoutExtension(relativePath);
            item.Lsize = info.Length;
            item.Size = info.Length.ToString(CultureInfo.InvariantCulture);
            item.Date = info.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            try
            {
                using (FileStream stream = info.OpenRead())
                {
                    BinaryReader reader = new BinaryReader(stream);
                    byte[] head = reader.ReadBytes(256 * 1024);
                    stream.Position = 0;
                    if (item.IsPhotoItem)
                    {
                        int width, height;
                        ImageSize(head, out width, out height);
                        if (width > 0)
                        {
                            item.FrameSize = width;
                            item.FrameSize2 = height;
                            item.Resolution = width + "x" + height;
                        }
                        return item;
                    }
                    TimeSpan duration = ext == ".wav" ? WavDuration(reader) : ext == ".mp3" ? Mp3Duration(head, info.Length)
                        : ext == ".mp4" || ext == ".m4v" || ext == ".mov" || ext == ".m4a" ? Mp4Duration(reader) : TimeSpan.Zero;
                    if (duration > TimeSpan.Zero)
                    {
                        item.Duration = duration.ToString(@"h\:mm\:ss\.fff");
                        item.BitRate = ((long)(info.Length / duration.TotalSeconds)).ToString(CultureInfo.InvariantCulture); // bytes per second
                    }
                }
            }
            catch (Exception ex)
            {
                FileLogger.Instance.Log(LogLevel.Warning, "{0}: {1}", item.FilePath, ex.Message);
            }
            return item;
        }

        private static long BigEndian(byte[] d, int at, int n)
        {
            long v = 0;
            for (int i = 0; i < n; i++)
                v = v << 8 | d[at + i];
            return v;
        }

        private static void ImageSize(byte[] d, out int width, out int height)
        {
            width = height = 0;
            string sig = Encoding.ASCII.GetString(d, 0, Math.Min(4, d.Length));
            if (sig.EndsWith("PNG") && d[0] == 0x89 && d.Length >= 24)
            {
                width = (int)BigEndian(d, 16, 4);
                height = (int)BigEndian(d, 20, 4);
            }
            else if (sig.StartsWith("GIF") && d.Length >= 10)
            {
                width = BitConverter.ToUInt16(d, 6);
                height = BitConverter.ToUInt16(d, 8);
            }
            else if (sig.StartsWith("BM") && d.Length >= 26)
            {
                width = BitConverter.ToInt32(d, 18);
                height = Math.Abs(BitConverter.ToInt32(d, 22));
            }
            else if (d.Length > 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                for (int at = 2; at + 9 < d.Length && d[at] == 0xFF; at += 2 + (int)BigEndian(d, at + 2, 2))
                {
                    byte marker = d[at + 1];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        height = (int)BigEndian(d, at + 5, 2);
                        width = (int)BigEndian(d, at + 7, 2);
                        return;
                    }
                }
            }
        }

        // MP4/QuickTime: the movie header (moov/mvhd) holds time scale and length.
        private static TimeSpan Mp4Duration(BinaryReader r)
        {
            Stream s = r.BaseStream;
            long end = s.Length;
            while (s.Position + 8 <= end)
            {
                long start = s.Position;
                long size = BigEndian(r.ReadBytes(4), 0, 4);
                string type = Encoding.ASCII.GetString(r.ReadBytes(4));
                if (size == 1)
                    size = BigEndian(r.ReadBytes(8), 0, 8);
                else if (size == 0)
                    size = end - start;
                if (type == "moov")
                {
                    end = start + size;
                    continue;
                }
                if (type == "mvhd")
                {
                    int version = r.ReadByte();
                    r.ReadBytes(3 + (version == 1 ? 16 : 8));
                    long scale = BigEndian(r.ReadBytes(4), 0, 4);
                    long length = BigEndian(r.ReadBytes(version == 1 ? 8 : 4), 0, version == 1 ? 8 : 4);
                    return scale > 0 ? TimeSpan.FromSeconds((double)length / scale) : TimeSpan.Zero;
                }
                if (size < 8)
                    break;
                s.Position = start + size;
            }
            return TimeSpan.Zero;
        }

        // WAV: data chunk length over the byte rate of the fmt chunk.
        private static TimeSpan WavDuration(BinaryReader r)
        {
            long byteRate = 0;
            r.BaseStream.Position = 12;
            while (r.BaseStream.Position + 8 <= r.BaseStream.Length)
            {
                string id = Encoding.ASCII.GetString(r.ReadBytes(4));
                long size = r.ReadUInt32();
                long next = r.BaseStream.Position + size + (size & 1);
                if (id == "fmt ")
                {
                    r.ReadBytes(8);
                    byteRate = r.ReadUInt32();
                }
                else if (id == "data")
                    return byteRate > 0 ? TimeSpan.FromSeconds((double)size / byteRate) : TimeSpan.Zero;
                r.BaseStream.Position = next;
            }
            return TimeSpan.Zero;
        }

        // MP3 (layer III): audio length over the bit rate of the first frame (exact for constant bit rate).
        private static TimeSpan Mp3Duration(byte[] d, long length)
        {
            int[] mpeg1 = { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 };
            int[] mpeg2 = { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160 };
            int at = d.Length >= 10 && d[0] == 'I' && d[1] == 'D' && d[2] == '3' ? 10 + (d[6] << 21 | d[7] << 14 | d[8] << 7 | d[9]) : 0;
            for (; at + 2 < d.Length; at++)
            {
                int index = d[at + 2] >> 4;
                if (d[at] == 0xFF && (d[at + 1] & 0xE0) == 0xE0 && (d[at + 1] >> 1 & 3) == 1 && index > 0 && index < 15)
                {
                    int kbps = (d[at + 1] >> 3 & 3) == 3 ? mpeg1[index] : mpeg2[index];
                    return TimeSpan.FromSeconds((length - at) * 8.0 / (kbps * 1000));
                }
            }
            return TimeSpan.Zero;
        }
    }
}

namespace DMCStack.Formats
{
    public class Resolution
    {
        internal Resolution(Uri url) { Url = url; }

        public Uri Url { get; private set; }
    }

    public class ResolutionSelector
    {
        /// <summary>The item's address on its server: http://server-address:port/item-id.</summary>
        public Resolution GetNativeResolution(PlayListItem item)
        {
            LibraryContainer c = item.LibraryContainer;
            return new Resolution(new Uri("http://" + c.Server.IPAddress + ":" + c.Server.Port + "/" + string.Join("/", c.Id.Split('/').Select(Uri.EscapeDataString))));
        }
    }

    /// <summary>
    /// Answers HTTP GET of an item's address with the item's file and its Type as content type, and
    /// anything else with 404. One listener a server, on its address and Port, from the first time it is seen.
    /// </summary>
    internal static class ItemServer
    {
        private static readonly Dictionary<string, Server> servers = new Dictionary<string, Server>();

        internal static void Start(Server server)
        {
            lock (servers)
            {
                bool started = servers.ContainsKey(server.UniqueDeviceName);
                servers[server.UniqueDeviceName] = server;
                if (started)
                    return;
            }
            try
            {
                TcpListener listener = new TcpListener(server.IPAddress, server.Port);
                listener.Start();
                new Thread(() =>
                {
                    while (true)
                    {
                        TcpClient client = listener.AcceptTcpClient();
                        ThreadPool.QueueUserWorkItem(_ => Answer(client, server.UniqueDeviceName));
                    }
                }) { IsBackground = true }.Start();
            }
            catch (Exception ex)
            {
                FileLogger.Instance.Log(LogLevel.Error, ex);
            }
        }

        private static void Answer(TcpClient client, string udn)
        {
            try
            {
                using (client)
                {
                    NetworkStream stream = client.GetStream();
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    string[] request = (reader.ReadLine() ?? "").Split(' ');
                    while (!string.IsNullOrEmpty(reader.ReadLine()))
                        continue;
                    Server server;
                    lock (servers)
                        server = servers[udn];
                    LibraryContainer item = request.Length == 3 && request[0] == "GET" && server.IsValid() ? Find(server, request[1]) : null;
                    byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + (item == null ? "404 Not Found\r\nContent-Length: 0"
                        : "200 OK\r\nContent-Type: " + item.Type + "\r\nContent-Length: " + item.Lsize) + "\r\nConnection: close\r\n\r\n");
                    stream.Write(head, 0, head.Length);
                    if (item != null)
                        using (FileStream file = File.OpenRead(item.FilePath))
                            file.CopyTo(stream);
                }
            }
            catch (Exception ex)
            {
                FileLogger.Instance.Log(LogLevel.Warning, "HTTP: {0}", ex.Message);
            }
        }

        // The media file under the server's folder that the address's path names, or null.
        private static LibraryContainer Find(Server server, string target)
        {
            try
            {
                string id = string.Join("/", target.Split('?')[0].TrimStart('/').Split('/').Select(Uri.UnescapeDataString));
                string folder = Path.GetFullPath(server.Folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string path = Path.GetFullPath(new LibraryContainer(server, id).FilePath);
                return path.StartsWith(folder, StringComparison.Ordinal) && File.Exists(path) ? MediaServerAggregation.MediaFile.Read(server, id) : null;
            }
            catch (Exception) // a path Windows does not accept names no item either
            {
                return null;
            }
        }
    }
}
