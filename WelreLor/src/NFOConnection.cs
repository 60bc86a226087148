/*
 * Wraps one accepted TCP client as a network node that carries serial bytes inside TORLERIOPacket
 * frames addressed by MAC. The constructor starts two workers. A reader receives socket data,
 * assembles packets and routes serial payloads into inBuffer and APPLVALID packets into
 * packetbuffer. A sender sends a GETVERSION packet roughly every five seconds. Connect runs a
 * handshake worker that waits for the first APPLVALID packet, takes the name and MAC from it and
 * answers. Any send or receive failure only sets the disconnect flag, which stops the loops and is
 * exposed as Remove.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalroRio;
using System.ComponentModel;
using System.Net.Sockets;
using System.Threading;

namespace WelreLor
{
    public class NFOConnection : TORLERIOComPort
    {
        /// <summary>
        /// Holds APPLVALID packets from the reader until the handshake worker consumes them; access
        /// is guarded by locking the list itself.
        /// </summary>
        List<TORLERIOPacket> packetbuffer = new List<TORLERIOPacket>();
        private TcpClient client;

        public bool IsBusy { get; set; }
        
        /// <summary>
        /// Filled by the handshake from the first APPLVALID packet, and used as the address of
        /// every packet this class sends.
        /// </summary>
        private byte[] mac_adress = new byte[6];
        /// <summary>
        /// Set only by Disconnect and never reset here. The reader and sender loops exit once it is
        /// true.
        /// </summary>
        private bool disconnect = false;

        public bool Remove
        {
            get { return this.disconnect; }
        }

        public string MAC_Adress
        {
            get
            {
                string retval = "";
                for (int i = 0; i < 6; i++)
                {
                    // ToString("X") drops leading zeros, so PadLeft restores them. For example,
                    // byte 10 becomes "A" and then "0A", giving a result like "0A:1B:…" with five
                    // colons.
                    retval += mac_adress[i].ToString("X").PadLeft(2,'0');
                    if (i < 5) retval += ":";
                }
                
                return retval;
            }
        }

        public BackgroundWorker InitializeConnection = new BackgroundWorker();
        private BackgroundWorker ConnectionReader = new BackgroundWorker();
        private BackgroundWorker BackgroundSender = new BackgroundWorker();
        private BackgroundWorker RenameThread = new BackgroundWorker();
        /// <summary>
        /// Supplies outgoing MessageID values. The reader raises it to any higher incoming ID, so
        /// new packets are numbered above anything the peer has used.
        /// </summary>
        private int current_messageid = 0;


        public NFOConnection(TcpClient client):base("Unknown")
        {
            this.inBuffer = new List<byte>();
            this.client = client;
            // A receive or send that stalls for 10 s throws inside the workers, which then flag
            // the connection. If the peer sends nothing for 10 s, the reader disconnects.
            this.client.Client.ReceiveTimeout = 10000;
            this.client.Client.SendTimeout = 10000;

            ConnectionReader.DoWork += new DoWorkEventHandler(ConnectionReader_DoWork);
            this.InitializeConnection.DoWork += new DoWorkEventHandler(InitializeConnection_DoWork);
            this.BackgroundSender.DoWork += new DoWorkEventHandler(BackgroundSender_DoWork);
            this.RenameThread.DoWork += new DoWorkEventHandler(RenameThread_DoWork);
            // IsBusy is set true here and is not changed anywhere else in this class.
            IsBusy = true;
            ConnectionReader.RunWorkerAsync();
            BackgroundSender.RunWorkerAsync();

            ClearLog();
        }

        /// <summary>
        /// Empties both receive-side buffers, each under its own lock, because the reader thread
        /// may still be adding to them.
        /// </summary>
        public override void ClearCom()
        {
            lock (inBuffer)
            {
                inBuffer.Clear();
            }

            lock (packetbuffer)
            {
                packetbuffer.Clear();
            }
        }

        /// <summary>
        /// The port-specific setup and close steps are no-ops here; the socket is already connected
        /// when the object is built.
        /// </summary>
        public override void ConnectForDspFlash()
        {

        }

        public override void ConnectForCoPFlash(int baudrate)
        {

        }

        public override void ConnectForReading(IInverterInfo info)
        {
            
        }

        public override void Close()
        {
            
        }

        public override void Rename(string name)
        {
            // Names of 63 characters or more keep only their first 63, matching the cap in
            // RenameThread. For example, a 70-character name is cut to 63.
            if (name.Length < 63) 
                this.Name = name;
            else 
                this.Name = name.Substring(0, 63);
            // If a rename is already running, Name is still updated but no second send starts.
            // Whether the node gets the newer name depends on whether the running worker has
            // already read Name.
            if (!RenameThread.IsBusy)
            {
                log += "Changing name of node to " + Name + "\r\n";
                RenameThread.RunWorkerAsync();
            }
        }

        protected override void CheckForData()
        {

        }

        public override void Write(byte[] data, int start, int length)
        {
            // lock(this) serializes the message-ID increment and the socket send with the
            // keep-alive worker, the rename worker and the reader's ID update. This keeps packet
            // IDs distinct and stops frames from interleaving on the socket.
            lock (this)
            {
                try
                {
                    current_messageid++;
                    TORLERIOPacket packet = new TORLERIOPacket(mac_adress, NFOMessageTypes.MSG_NFO_SERIALDATA, false, current_messageid);
                    // Copies the slice into the payload. For example, start 2 and length 3 on a
                    // 10-byte array send bytes 2, 3 and 4.
                    packet.SetPayloadBytes(data.Skip(start).Take(length).ToArray());
                    client.Client.Send(packet.GetPacketData());
                }
                catch
                {
                    // A failed send only flags the connection; the bytes are dropped and no
                    // exception reaches the caller.
                    Disconnect();
                }
            }
        }

        /// <summary>
        /// Hands every buffered byte to target in arrival order, then empties the buffer, so each
        /// received byte is delivered once.
        /// </summary>
        public override void ReadBuffer(List<byte> target)
        {
            lock (inBuffer)
            {
                for (int i = 0; i < inBuffer.Count; i++)
                    target.Add(inBuffer[i]);
                            
                inBuffer.Clear();
            }
        }

        public override void OpenCOMPort()
        {

        }

        void BackgroundSender_DoWork(object sender, DoWorkEventArgs e)
        {
            var Counter = new PerformanceCounter();
            double CheckTime = 0.0;
            while (!disconnect)
            {
                Thread.Sleep(100);
                CheckTime += Counter.UpdateDeltaTime();
                // Each loop sleeps 100 ms and adds the measured time, so a GETVERSION packet goes
                // out after about 51 loops, roughly every five seconds.
                if (CheckTime > 5.0)
                {
                    lock (this)
                    {
                        try
                        {
                            current_messageid++;
                            TORLERIOPacket p = new TORLERIOPacket(mac_adress, NFOMessageTypes.MSG_NFO_GETVERSION, false, current_messageid);
                            client.Client.Send(p.GetPacketData());
                        }
                        catch
                        {
                            this.Disconnect();
                        }
                    }
                    // Resetting after the send restarts the interval from zero instead of carrying
                    // the overrun into the next one.
                    CheckTime = 0;
                }
            }
        }

        void RenameThread_DoWork(object sender, DoWorkEventArgs e)
        {
            var payload = new List<byte>();                    
            // Each character is cast to a byte, keeping only its low 8 bits. At most 63 characters
            // are sent before a zero terminator, so the payload is at most 64 bytes.
            for (int i = 0; i < this.Name.Length && i < 63; i++)
                payload.Add((byte)this.Name[i]);
            
            payload.Add(0);
            lock (this)
            {
                try
                {
                    current_messageid++;
                    TORLERIOPacket p = new TORLERIOPacket(mac_adress, NFOMessageTypes.MSG_NFO_SETALIAS, false, current_messageid);
                    p.SetPayloadBytes(payload.ToArray());
                    client.Client.Send(p.GetPacketData());
                }
                catch
                {
                    this.Disconnect();
                }
            }
        }

        void ConnectionReader_DoWork(object sender, DoWorkEventArgs e)
        {
            // Declared outside the loop so bytes persist across reads, letting a packet split over
            // several Receive calls be assembled.
            List<byte> target = new List<byte>();
            while (!disconnect)
            {
                var data = new byte[1024];
                int numread = 0;
                try
                {
                    numread = client.Client.Receive(data);
                }
                catch
                {
                    Disconnect();
                    return;
                }
                // Receive returning 0 means the peer closed the connection, so the reader flags it
                // and stops.
                if (numread == 0)
                {
                    Disconnect();
                    return;
                }
                for (int i = 0; i < numread; i++)
                {
                    target.Add(data[i]);
                }
                // This loop ends only when constructing a packet removes its bytes from target.
                while (TORLERIOPacket.PacketReady(target))
                {
                    TORLERIOPacket p = new TORLERIOPacket(target);
                    lock (this)
                    {
                        // Keeps the next outgoing ID above the peer's. For example, a local value
                        // of 5 and an incoming ID of 9 make the next packet 10.
                        if (p.MessageID > current_messageid)
                            current_messageid = p.MessageID;
                    }
                    switch (p.MessageType)
                    {
                        case NFOMessageTypes.MSG_NFO_SERIALDATA:
                            lock (this.inBuffer)
                            {
                                foreach (byte b in p.GetPayloadBytes())
                                    this.inBuffer.Add(b);
                            }
                        break;

                        // GETVERSION replies are received and dropped. Message types not listed
                        // fall through the switch with no effect.
                        case NFOMessageTypes.MSG_NFO_GETVERSION:
                        break;
                        // APPLVALID packets are queued for the handshake worker in
                        // InitializeConnection_DoWork.
                        case NFOMessageTypes.MSG_NFO_APPLVALID:
                            lock (packetbuffer)
                            {
                                packetbuffer.Add(p);
                            }
                            break;
                    }
                }
            }
        }

        void InitializeConnection_DoWork(object sender, DoWorkEventArgs e)
        {
            // Passes the argument given to Connect back as the result, so the completion handler
            // can tell which node finished.
            e.Result = e.Argument;
            PerformanceCounter Counter = new PerformanceCounter();
            double CheckTime = 0.0;            
            // Spins, yielding with Sleep(0), for up to 2 s while waiting for the reader to queue
            // an APPLVALID packet.
            while (packetbuffer.Count < 1 && CheckTime < 2.0)
            {
                Thread.Sleep(0);                
                CheckTime += Counter.UpdateDeltaTime();
            }

            // On timeout the connection is flagged, but the completion handler still runs and can
            // check Remove.
            if (CheckTime >= 2.0) 
            {
                Disconnect();
                return;
            }

            lock (packetbuffer)
            {
                TORLERIOPacket p = packetbuffer[0];
                if (p.MessageType == NFOMessageTypes.MSG_NFO_APPLVALID)
                {
                    // Trailing NUL characters are trimmed from the payload, and the rest becomes
                    // the node's name.
                    Name = p.Payload.TrimEnd('\0');                    

                    for (int i = 0; i < 6; i++) mac_adress[i] = p.MAC_Adress_From[i];

                    log += "Got connection from " + client.Client.RemoteEndPoint.ToString() + "\r\nMAC:" + this.MAC_Adress + "\r\n\r\n";

                    // The reply reuses the peer's MessageID, with the boolean argument set to
                    // true.
                    TORLERIOPacket response = new TORLERIOPacket(mac_adress, NFOMessageTypes.MSG_NFO_APPLVALID, true, p.MessageID);
                    try
                    {
                    client.Client.Send(response.GetPacketData());
                    }
                    catch
                    {
                        this.Disconnect();
                    }
                    // Removing the handled packet lets any later APPLVALID packet be taken as the
                    // first entry next time.
                    packetbuffer.RemoveAt(0);
                }

            }
        }

        public void Connect(Object client_node,RunWorkerCompletedEventHandler completed)
        {            
            // The handler is added on every call, so calling Connect twice attaches it twice.
            // RunWorkerAsync also throws if the worker is still running.
            InitializeConnection.RunWorkerCompleted += completed;
            InitializeConnection.RunWorkerAsync(client_node);
        }

        public void Disconnect()
        {
            disconnect = true;
        }

        public bool Dupe(NFOConnection other)
        {
            System.Net.IPEndPoint ep1 = (System.Net.IPEndPoint)client.Client.RemoteEndPoint;
            System.Net.IPEndPoint ep2 = (System.Net.IPEndPoint)other.client.Client.RemoteEndPoint;
            // Two connections count as duplicates when their remote endpoints print the same
            // address and port.
            return (ep1.ToString() == ep2.ToString());
        }
    }
}
