// Stands in for the radio the program talks to (XNL/XCMP master on TCP 8002) and for the
// units it hears (ARS registrations to UDP 4005, LRRP position reports to UDP 4001).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using motoTEA;

namespace Radio
{
    public class RadioStandIn
    {
        public const int XnlPort = 8002;
        public const int LrrpPort = 4001;
        public const int ArsPort = 4005;
        public const ushort MasterAddress = 0x0006;
        public const ushort TemporaryAddress = 0xFFFE;
        public const ushort ClientAddress = 0x0010;
        public const byte TransactionIdBase = 0x01;

        private readonly IPAddress address;
        private readonly uint[] key;
        private readonly object sendLock = new object();
        private readonly object seedLock = new object();
        private readonly List<byte[]> seeds = new List<byte[]>();
        private readonly Random random = new Random();
        private TcpListener listener;
        private TcpClient client;
        private NetworkStream stream;
        private Thread acceptThread;
        private volatile bool running;
        private volatile bool clientConnected;
        private volatile bool authenticated;
        private volatile int lastConnectStatus = -1;
        private volatile int network = 127;
        private ushort transactionId = TransactionIdBase << 8;
        private byte lrrpTransactionId;

        public event Action<string> Message;

        public RadioStandIn(IPAddress address)
            : this(address, "KEY_PART_1", "KEY_PART_2", "KEY_PART_3", "KEY_PART_4")
        {
        }

        public RadioStandIn(IPAddress address, string key1, string key2, string key3, string key4)
        {
            this.address = address;
            key = Tea.ParseKey(key1, key2, key3, key4);
        }

        public IPAddress Address
        {
            get { return address; }
        }

        public bool ClientConnected
        {
            get { return clientConnected; }
        }

        public bool Authenticated
        {
            get { return authenticated; }
        }

        // Status byte of the last 0x0007 sent: 1 accepted, 0 refused, -1 none yet.
        public int LastConnectStatus
        {
            get { return lastConnectStatus; }
        }

        // Network number written in byte 4 of LRRP reports.
        public int Network
        {
            get { return network; }
            set { network = value; }
        }

        public void Start()
        {
            if (running)
            {
                return;
            }
            listener = new TcpListener(address, XnlPort);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            running = true;
            acceptThread = new Thread(AcceptLoop);
            acceptThread.IsBackground = true;
            acceptThread.Start();
            Log("listening on " + address + ":" + XnlPort);
        }

        public void Stop()
        {
            if (!running)
            {
                return;
            }
            running = false;
            listener.Stop();
            TcpClient current = client;
            if (current != null)
            {
                current.Close();
            }
            acceptThread.Join(2000);
        }

        public bool Execute(string command)
        {
            string[] parts = (command ?? "").Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                return false;
            }
            int id;
            switch (parts[0].ToLowerInvariant())
            {
                case "register":
                    return parts.Length == 2 && ParseId(parts[1], out id) && Register(id);
                case "deregister":
                    return parts.Length == 2 && ParseId(parts[1], out id) && Deregister(id);
                case "position":
                    double lat;
                    double lng;
                    return parts.Length == 4 && ParseId(parts[1], out id)
                        && double.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out lat)
                        && double.TryParse(parts[3], NumberStyles.Float, CultureInfo.InvariantCulture, out lng)
                        && Position(id, lat, lng);
                case "call":
                    return parts.Length == 2 && ParseId(parts[1], out id) && CallAlert(id, true);
                case "callend":
                    return parts.Length == 2 && ParseId(parts[1], out id) && CallAlert(id, false);
                case "emergency":
                    return parts.Length == 1 && Emergency(true);
                case "emergencyend":
                    return parts.Length == 1 && Emergency(false);
                case "network":
                    int n;
                    if (parts.Length != 2 || !int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out n) || n < 0 || n > 255)
                    {
                        return false;
                    }
                    Network = n;
                    Log("network " + n);
                    return true;
                case "quit":
                    Stop();
                    return true;
                default:
                    return false;
            }
        }

        public static IPAddress UnitAddress(int id)
        {
            return new IPAddress(new byte[] { 127, (byte)(id >> 16), (byte)(id >> 8), (byte)id });
        }

        public bool Register(int id)
        {
            if (!ValidId(id))
            {
                return false;
            }
            byte[] digits = Encoding.ASCII.GetBytes(id.ToString(CultureInfo.InvariantCulture));
            byte[] data = new byte[5 + digits.Length];
            data[0] = 0x00;
            data[1] = (byte)(3 + digits.Length);
            data[2] = 0xF0;
            data[3] = 0x00;
            data[4] = (byte)digits.Length;
            Array.Copy(digits, 0, data, 5, digits.Length);
            return SendFromUnit(id, data, ArsPort, "register " + id);
        }

        public bool Deregister(int id)
        {
            if (!ValidId(id))
            {
                return false;
            }
            return SendFromUnit(id, new byte[] { 0x00, 0x01, 0x31 }, ArsPort, "deregister " + id);
        }

        public bool Position(int id, double lat, double lng)
        {
            if (!ValidId(id) || !(lat >= -90 && lat <= 90) || !(lng >= -180 && lng <= 180))
            {
                return false;
            }
            byte[] data = new byte[26];
            data[0] = 0x0D;
            data[1] = 0x18;
            data[2] = lrrpTransactionId++;
            data[3] = 0x22;
            data[4] = (byte)network;
            data[5] = (byte)(id >> 16);
            data[6] = (byte)(id >> 8);
            data[7] = (byte)id;
            data[8] = 17;

            DateTime t = DateTime.UtcNow;
            long time = ((long)t.Year << 26) + (t.Month << 22) + (t.Day << 17) + (t.Hour << 12) + (t.Minute << 6) + t.Second;
            for (int i = 0; i < 5; i++)
            {
                data[9 + i] = (byte)(time >> (8 * (4 - i)));
            }
            data[14] = 0;

            double scaledLat = Math.Abs(lat) * 2147483648.0 / 90.0;
            uint rawLat = scaledLat >= 0x7FFFFFFF ? 0x7FFFFFFFu : (uint)scaledLat;
            if (lat < 0)
            {
                rawLat |= 0x80000000u;
            }
            double scaledLng = lng * 4294967296.0 / 360.0;
            int rawLng = scaledLng >= int.MaxValue ? int.MaxValue : (int)scaledLng;
            PutUInt32(data, 15, rawLat);
            PutUInt32(data, 19, (uint)rawLng);
            string text = "position " + id + " " + lat.ToString(CultureInfo.InvariantCulture) + " "
                + lng.ToString(CultureInfo.InvariantCulture) + " network " + network;
            return SendFromUnit(id, data, LrrpPort, text);
        }

        public bool CallAlert(int id, bool start)
        {
            if (!ValidId(id))
            {
                return false;
            }
            byte[] xcmp = { 0xB4, 0x1E, 0x00, (byte)(start ? 0x01 : 0x03), 0x01, 0x03, (byte)(id >> 16), (byte)(id >> 8), (byte)id };
            return SendDataMessage(xcmp, (start ? "call " : "callend ") + id);
        }

        public bool Emergency(bool start)
        {
            byte[] xcmp = { 0xB4, 0x15, 0x00, (byte)(start ? 0x01 : 0x00) };
            return SendDataMessage(xcmp, start ? "emergency" : "emergencyend");
        }

        private static bool ValidId(int id)
        {
            return id > 0 && id < (1 << 24);
        }

        private static bool ParseId(string text, out int id)
        {
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out id) && ValidId(id);
        }

        private static void PutUInt32(byte[] data, int offset, uint value)
        {
            data[offset] = (byte)(value >> 24);
            data[offset + 1] = (byte)(value >> 16);
            data[offset + 2] = (byte)(value >> 8);
            data[offset + 3] = (byte)value;
        }

        private static uint GetUInt32(byte[] data, int offset)
        {
            return ((uint)data[offset] << 24) | ((uint)data[offset + 1] << 16) | ((uint)data[offset + 2] << 8) | data[offset + 3];
        }

        private void Log(string text)
        {
            Action<string> handler = Message;
            if (handler != null)
            {
                handler(text);
            }
        }

        private bool SendFromUnit(int id, byte[] data, int port, string text)
        {
            IPAddress unit = UnitAddress(id);
            try
            {
                using (UdpClient udp = new UdpClient(new IPEndPoint(unit, 0)))
                {
                    udp.Send(data, data.Length, new IPEndPoint(address, port));
                }
                Log(text + " sent from " + unit + " to port " + port);
                return true;
            }
            catch (SocketException ex)
            {
                Log(text + " failed: " + ex.Message);
                return false;
            }
        }

        private bool SendDataMessage(byte[] xcmp, string text)
        {
            if (!authenticated)
            {
                Log(text + " not sent: no authenticated client");
                return false;
            }
            ushort id;
            lock (sendLock)
            {
                id = transactionId++;
            }
            bool sent = SendFrame(0x000B, 0x01, ClientAddress, MasterAddress, id, xcmp);
            Log(text + (sent ? " sent" : " failed"));
            return sent;
        }

        private bool SendFrame(ushort opcode, byte protocol, ushort dest, ushort src, ushort transaction, byte[] payload)
        {
            int length = 12 + payload.Length;
            byte[] frame = new byte[2 + length];
            frame[0] = (byte)(length >> 8);
            frame[1] = (byte)length;
            frame[2] = (byte)(opcode >> 8);
            frame[3] = (byte)opcode;
            frame[4] = protocol;
            frame[5] = 0x00;
            frame[6] = (byte)(dest >> 8);
            frame[7] = (byte)dest;
            frame[8] = (byte)(src >> 8);
            frame[9] = (byte)src;
            frame[10] = (byte)(transaction >> 8);
            frame[11] = (byte)transaction;
            frame[12] = (byte)(payload.Length >> 8);
            frame[13] = (byte)payload.Length;
            Array.Copy(payload, 0, frame, 14, payload.Length);
            try
            {
                lock (sendLock)
                {
                    NetworkStream s = stream;
                    if (s == null)
                    {
                        return false;
                    }
                    s.Write(frame, 0, frame.Length);
                }
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException || ex is SocketException)
            {
                return false;
            }
        }

        private void AcceptLoop()
        {
            while (running)
            {
                TcpClient accepted;
                try
                {
                    accepted = listener.AcceptTcpClient();
                }
                catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException || ex is InvalidOperationException)
                {
                    if (!running)
                    {
                        return;
                    }
                    Thread.Sleep(100);
                    continue;
                }
                accepted.NoDelay = true;
                lock (sendLock)
                {
                    client = accepted;
                    stream = accepted.GetStream();
                }
                clientConnected = true;
                Log("client connected from " + accepted.Client.RemoteEndPoint);
                try
                {
                    ReadLoop(stream);
                }
                catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException || ex is SocketException)
                {
                }
                lock (sendLock)
                {
                    client = null;
                    stream = null;
                }
                accepted.Close();
                lock (seedLock)
                {
                    seeds.Clear();
                }
                clientConnected = false;
                authenticated = false;
                Log("client disconnected");
            }
        }

        private static bool ReadExactly(Stream s, byte[] buffer, int count)
        {
            int done = 0;
            while (done < count)
            {
                int n = s.Read(buffer, done, count - done);
                if (n <= 0)
                {
                    return false;
                }
                done += n;
            }
            return true;
        }

        private void ReadLoop(NetworkStream s)
        {
            byte[] prefix = new byte[2];
            while (running)
            {
                if (!ReadExactly(s, prefix, 2))
                {
                    return;
                }
                int length = (prefix[0] << 8) | prefix[1];
                byte[] frame = new byte[length];
                if (!ReadExactly(s, frame, length))
                {
                    return;
                }
                if (length >= 12)
                {
                    HandleFrame(frame);
                }
            }
        }

        private void HandleFrame(byte[] frame)
        {
            ushort opcode = (ushort)((frame[0] << 8) | frame[1]);
            ushort src = (ushort)((frame[6] << 8) | frame[7]);
            int payloadLength = Math.Min((frame[10] << 8) | frame[11], frame.Length - 12);
            byte[] payload = new byte[payloadLength];
            Array.Copy(frame, 12, payload, 0, payloadLength);

            switch (opcode)
            {
                case 0x0003:
                    Log("device master query");
                    SendFrame(0x0002, 0x00, 0x0000, MasterAddress, 0x0000, new byte[0]);
                    break;
                case 0x0004:
                    byte[] seed = new byte[8];
                    lock (seedLock)
                    {
                        random.NextBytes(seed);
                        seeds.Add(seed);
                    }
                    byte[] answer = new byte[10];
                    answer[0] = (byte)(TemporaryAddress >> 8);
                    answer[1] = (byte)(TemporaryAddress & 0xFF);
                    Array.Copy(seed, 0, answer, 2, 8);
                    Log("auth key request");
                    SendFrame(0x0005, 0x00, src, MasterAddress, 0x0000, answer);
                    break;
                case 0x0006:
                    byte status = (byte)(CheckConnection(payload) ? 1 : 0);
                    byte[] reply = { status, TransactionIdBase, (byte)(ClientAddress >> 8), (byte)(ClientAddress & 0xFF) };
                    lastConnectStatus = status;
                    authenticated = status == 1;
                    SendFrame(0x0007, 0x00, src, MasterAddress, 0x0000, reply);
                    Log("connection request: status " + status);
                    break;
                case 0x000C:
                    break;
                default:
                    Log("ignored opcode 0x" + opcode.ToString("X4"));
                    break;
            }
        }

        // Accepts the encrypted value if it matches TEA of a seed handed out on this connection;
        // a seed can be used once.
        private bool CheckConnection(byte[] payload)
        {
            if (payload.Length < 12)
            {
                return false;
            }
            uint got0 = GetUInt32(payload, 4);
            uint got1 = GetUInt32(payload, 8);
            lock (seedLock)
            {
                for (int i = 0; i < seeds.Count; i++)
                {
                    uint v0 = GetUInt32(seeds[i], 0);
                    uint v1 = GetUInt32(seeds[i], 4);
                    Tea.Encrypt(ref v0, ref v1, Tea.Delta, key);
                    if (v0 == got0 && v1 == got1)
                    {
                        seeds.RemoveAt(i);
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
