/*
 * Runs a framed TCP client on three threads started by the constructor. The connect thread waits
 * for Connect to raise a flag, opens the socket and reads messages until a disconnect. The send
 * thread drains a queue filled by Send and writes each item as a frame. The process thread drains
 * an event queue and hands each HSEvent to Callback. Both queues are locked on the queue object,
 * and ManualResetEvents wake the idle threads; a volatile disconnecting flag stops reading and
 * sending until CleanConnection clears it.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using HSServer;

using Ionic.Zlib;
using System.IO;
using System.Text;
using UnityEngine;

namespace HSServer
{
    public class HSConnection : IDisposable
    {
        private TcpClient _client;
        private NetworkStream _stream;
        
        /// <summary>
        /// Set by Connect and consumed by the connect thread, which polls it every 50 ms.
        /// </summary>
        private volatile bool _connect;
        /// <summary>
        /// While true, Send drops new data, the send thread stops dequeuing and the read loop
        /// exits; CleanConnection clears it.
        /// </summary>
        private volatile bool _disconnecting;

        private readonly ManualResetEvent _sendEvent = new ManualResetEvent(false);
        private readonly ManualResetEvent _msgEvent = new ManualResetEvent(false);
        /// <summary>
        /// Reset by Connect before each connection and set by CleanConnection, so Disconnect(true)
        /// blocks until the connect thread has closed the socket.
        /// </summary>
        private readonly ManualResetEvent _diconnectEvent = new ManualResetEvent(false);

        private readonly Queue<HSEvent> _msgQueue = new Queue<HSEvent>();
        private readonly Queue<SendData> _sendQueue = new Queue<SendData>();

        /// <summary>
        /// Time of the last real socket check; DoCheckConnection uses it to run CheckConnection at
        /// most every 5 seconds.
        /// </summary>
        private DateTime _connectionCheckTime = DateTime.Now;

        /// <summary>
        /// Kept only so it can be printed next to a failed message in the error log.
        /// </summary>
        private HSMessage _lastMessage = new HSMessage();

        public HSConnection(HSCallback callback)
        {
            Callback = callback;
            
            Host = string.Empty;
            Port = 0;

            MessagesSent = 0;
            MessagesReceived = 0;

            _disconnecting = false;
            Connected = false;
            
            // All three threads start together and loop until IsDisposed is set.
            var connectThread = new Thread(ConnectThread);
            connectThread.Start();

            var sendThread = new Thread(SendThread);
            sendThread.Start();

            var processThread = new Thread(ProcessThread);
            processThread.Start();
        }

        public HSCallback Callback
        {
            get;
            set;
        }

        public string Host { get; private set; }

        public int Port { get; private set; }

        public int MessagesSent { get; private set; }

        public int MessagesReceived { get; private set; }

        public bool Connected { get; private set; }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Clears pending events, closes any current connection and waits for it, then creates a
        /// fresh TcpClient and records host and port. The actual connect happens on the connect
        /// thread, so true means only that the request was accepted; the outcome arrives later as
        /// Connecting, Connected or Error events.
        /// </summary>
        public bool Connect(string host, int port, bool keepAlive)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException("HSConnection");
            }

            lock (_msgQueue)
            {
                _msgQueue.Clear();
            }

            try
            {
                // Closes the previous connection first; with wait true this blocks until
                // CleanConnection has run on the connect thread.
                Disconnect(true);

                _diconnectEvent.Reset();

                _client = new TcpClient
                {
                    ReceiveBufferSize = 20480
                };
            }
            catch (Exception e)
            {
                _client = null;
                Debug.LogError("HSConnection.Connect: Failed to create TcpClient:\n" + e);
                return false;
            }

            lock (_sendQueue)
            {
                // Cleared after the old connection is closed so data queued for it is not sent to
                // the new host.
                _sendQueue.Clear();
            }

            // Connection params
            Host = host;
            Port = port;

            // Statistics
            MessagesSent = 0;
            MessagesReceived = 0;
            
            // Set last so the connect thread already sees Host, Port and the new client when it
            // starts.
            _connect = true;

            return true;
        }

        /// <summary>
        /// Does nothing unless Connected. Otherwise it sets the disconnecting flag that the read
        /// loop and the sender check, optionally blocks until the connect thread has cleaned up,
        /// and queues a Disconnected event with plugin ID -1.
        /// </summary>
        public void Disconnect(bool wait, bool dispose = false)
        {
            if (Connected)
            {
                _disconnecting = true;

                if (wait)
                {
                    _diconnectEvent.WaitOne();
                }

                DispatchEvent(new HSEvent(HSEventType.Disconnected, -1));
            }

            if (dispose && !IsDisposed)
            {
                Dispose();
            }
        }

        public void Dispose()
        {
            IsDisposed = true;

            // Wakes the send thread so it sees IsDisposed and exits. The message event is set last
            // so the process thread can still deliver the Disconnected event before it returns.
            _sendEvent.Set();
            Disconnect(true);
            _msgEvent.Set();
        }

        /// <summary>
        /// Only queues the data; the send thread does the writing. Calls made after Dispose or
        /// during a disconnect are dropped silently.
        /// </summary>
        public void Send(byte pluginID, byte[] data)
        {
            if (IsDisposed || _disconnecting)
            {
                return;
            }

            var sendData = new SendData(pluginID, data);
            lock (_sendQueue)
            {
                _sendQueue.Enqueue(sendData);
            }

            _sendEvent.Set();
        }

        #region Thread Methods

        private void SendThread()
        {
            while (!IsDisposed)
            {
                SendData data = null;

                // Nothing is dequeued while disconnecting, so queued data waits until the next
                // Connect clears it.
                if (!_disconnecting && _sendQueue != null)
                {
                    lock (_sendQueue)
                    {
                        if (_sendQueue.Count > 0)
                        {
                            data = _sendQueue.Dequeue();
                        }
                    }
                }

                if (data != null)
                {
                    Send(data);
                }
                else
                {
                    if (_sendEvent == null)
                    {
                        continue;
                    }

                    // Blocks until Send or Dispose sets the event, then resets it for the next
                    // wait.
                    _sendEvent.WaitOne();
                    _sendEvent.Reset();
                }
            }
        }

        /// <summary>
        /// Delivers events in queue order on this thread, not the caller's, and swallows any
        /// exception thrown by Callback. It returns only when disposed and the queue is empty, so
        /// events queued before Dispose are still delivered.
        /// </summary>
        private void ProcessThread()
        {
            while (true)
            {
                HSEvent _event = null;

                if (_msgQueue != null)
                {
                    lock (_msgQueue)
                    {
                        if (_msgQueue.Count > 0)
                        {
                            _event = _msgQueue.Dequeue();
                        }
                    }
                }

                if (_event != null)
                {
                    try
                    {
                        Callback(_event);
                    }
                    catch
                    {
                    }
                }
                else
                {
                    if (IsDisposed)
                    {
                        return;
                    }

                    if (_msgEvent == null)
                    {
                        continue;
                    }

                    _msgEvent.WaitOne();
                    _msgEvent.Reset();
                }
            }
        }

        private void ConnectThread()
        {
            while (!IsDisposed)
            {
                while (!_connect)
                {
                    Thread.Sleep(50);

                    if (IsDisposed)
                    {
                        return;
                    }
                }

                // Cleared before connecting, so a later Connect call starts another round once
                // this one ends.
                _connect = false;

                DispatchEvent(new HSEvent(HSEventType.Connecting));

                try
                {
                    // A blocking connect. A failure is reported as an Error event, and the loop
                    // goes back to waiting for the next Connect.
                    _client.Connect(Host, Port);
                    _stream = _client.GetStream();
                    DispatchEvent(new HSEvent(HSEventType.Connected));                    
                }
                catch (SocketException e)
                {
                    Error(e);
                    CleanConnection();
                    continue;
                }
                catch (Exception e)
                {
                    Error(e.Message);
                    CleanConnection();
                    continue;
                }

                Connected = true;
                // False means the socket check or a message read failed. True means the loop
                // stopped for a disconnect or dispose, or after an error already passed to Error,
                // and in both of those cases Disconnect sends its own Disconnected event.
                if (!ReceiveDataLoop())
                {
                    DispatchEvent(new HSEvent(HSEventType.Disconnected));                    
                }

                CleanConnection();
            }
        }

        /// <summary>
        /// Closes stream and client, clears the disconnecting flag and sets the disconnect event so
        /// that a waiting Disconnect returns. It runs on the connect thread after every attempt,
        /// failed or not.
        /// </summary>
        private void CleanConnection()
        {
            Connected = false;

            if (_stream != null)
            {
                _stream.Close();
                _stream.Dispose();
            }

            if (_client != null)
            {
                _client.Close();
            }

            _stream = null;
            _client = null;

            _disconnecting = false;
            _diconnectEvent.Set();
        }

        /// <summary>
        /// A SocketException goes through Error, which calls Disconnect; when connected that sets
        /// the disconnecting flag and ends the loop at the next check. Any other exception ends the
        /// loop at once.
        /// </summary>
        private bool ReceiveDataLoop()
        {
            while (!IsDisposed && !_disconnecting)
            {
                try
                {
                    if (!ReadMessage())
                    {
                        return false;
                    }
                }
                catch (SocketException e)
                {
                    Error(e);
                }
                catch (Exception e)
                {
                    Error(e.ToString());
                    break;
                }
            }

            return true;
        }

        /// <summary>
        /// Between checks the cached Connected value is returned, so a dropped peer can go
        /// unnoticed for up to 5 seconds.
        /// </summary>
        private bool DoCheckConnection()
        {
            if ((DateTime.Now - _connectionCheckTime).TotalSeconds < 5)
            {
                return Connected;
            }

            _connectionCheckTime = DateTime.Now;
            return CheckConnection();
        }

        private bool CheckConnection()
        {
            try
            {
                if (_client == null || _client.Client == null || !_client.Client.Connected)
                {
                    Connected = false;
                    return false;
                }

                // With a zero timeout, a readable socket means either data is waiting or the peer
                // has closed; a socket that is not readable is still open.
                bool part1 = _client.Client.Poll(0, SelectMode.SelectRead);
                if (!part1)
                {
                    Connected = true;
                    return true;
                }

                byte[] buff = new byte[1];
                // Peeks one byte without consuming it; 0 bytes from a readable socket means the
                // peer closed the connection.
                int count = _client.Client.Receive(buff, SocketFlags.Peek);
                Connected = count != 0;

                if (!Connected)
                {
                    return false;
                }

                return Connected;
            }
            catch
            {
                Connected = false;
                return false;
            }
        }

        /// <summary>
        /// Polls the stream every 50 ms while idle. Once data arrives it feeds one HSMessage over
        /// and over, sleeping 100 ms between partial reads, until the message is done or reports an
        /// error. Each finished message becomes a Message event addressed by its receiver byte.
        /// Returns true when a disconnect was requested and false when the connection or the
        /// message failed.
        /// </summary>
        private bool ReadMessage()
        {
            while (true)
            {
                if (!DoCheckConnection())
                {
                    return false;
                }

                if (_disconnecting || _stream == null || _client == null)
                {
                    return true;
                }

                if (!_stream.DataAvailable)
                {
                    Thread.Sleep(50);
                }
                else
                {
                    var message = new HSMessage();
                    while (true)
                    {
                        if (_disconnecting || _stream == null || _client == null)
                        {
                            return true;
                        }

                        if (!DoCheckConnection())
                        {
                            return false;
                        }

                        // Read consumes what is available now and keeps its place, so a frame
                        // split across TCP packets is completed on later passes.
                        message.Read(_stream);

                        if (message.IsDone)
                        {
                            break;
                        }

                        if (message.IsError)
                        {
                            Debug.LogError(string.Format(
                                "HSConnection.ReadMessage: message read error. Message:\n{0}\nLast message:\n{1}",
                                message, _lastMessage != null ? _lastMessage.ToString() : "NONE"
                            ));
                            return false;
                        }

                        Thread.Sleep(100);
                    }

                    MessagesReceived++;
                    DispatchEvent(new HSEvent(HSEventType.Message, message.Receiver, message.Data));
                    _lastMessage = message;

                    if (_disconnecting || _stream == null)
                    {
                        break;
                    }
                }
            }

            return true;
        }

        private void Error(SocketException e)
        {
            // Formats the error as "+" followed by the socket error code, the numeric code and the
            // message, separated by semicolons.
            Error(string.Format("+{0};{1};{2}", e.SocketErrorCode, e.ErrorCode, e.Message));

        }

        private void Error(string message)
        {
            // Error events carry plugin ID -1 and no payload. Disconnect is called without waiting
            // because this runs on the connect thread, which is the thread that would have to
            // signal the wait.
            DispatchEvent(new HSEvent(HSEventType.Error, -1, null, message));
            Disconnect(false, false);
        }

        /// <summary>
        /// Builds one frame: header byte 6, options 0, sender and receiver both set to the plugin
        /// ID, a 4-byte length, then the payload. A 3-byte payload gives an 11-byte frame. Any
        /// exception while writing is swallowed.
        /// </summary>
        private void Send(SendData sendData)
        {
            if (_disconnecting || _stream == null)
            {
                return;
            }

            try
            {
                var data = sendData.Data;
                var pluginID = sendData.PluginID;

                var streamData = new MemoryStream();
                var writer = new BinaryWriter(streamData);

                // Header
                writer.Write((byte)6);

                // Options
                byte options = 0;
                writer.Write(options);

                // Sender
                writer.Write(pluginID);

                // Receiver
                writer.Write(pluginID);

                // Size
                writer.Write(System.Net.IPAddress.HostToNetworkOrder((int)data.Length));

                // Data
                writer.Write(data);

                var sendbytes = streamData.ToArray();

                // Send
                if (_stream == null)
                {
                    return; // Very fast and mean that we are trying to disconnect
                }

                _stream.Write(sendbytes, 0, sendbytes.Length);
                writer.Close();
                streamData.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Called from any of the three threads: it queues under the lock and then wakes the
        /// process thread.
        /// </summary>
        private void DispatchEvent(HSEvent e)
        {
            lock (_msgQueue)
            {
                _msgQueue.Enqueue(e);
            }

            _msgEvent.Set();
        }
        #endregion
    }

    /// <summary>
    /// Values are fixed at construction; plugin ID -1 marks events not tied to a plugin, as
    /// Disconnect and Error use.
    /// </summary>
    public class HSEvent
    {
        public HSEvent(
            HSEventType type,
            int pluginID = -1,
            byte[] message = null,
            string errorText = ""
        )
        {
            Type = type;
            PluginID = pluginID;
            Message = message;
            ErrorText = errorText;
        }

        public HSEventType Type { get; private set; }

        public int PluginID { get; private set; }

        public byte[] Message { get; private set; }

        public string ErrorText { get; private set; }
    }

    /// <summary>
    /// Reads one incoming frame step by step through the states Header, Options, Sender, Receiver,
    /// Size, Data and Done, so it can resume where it stopped when the stream runs dry. Each
    /// message needs a new instance, since State never goes back to Header.
    /// </summary>
    class HSMessage
    {
        private int _header;
        private int _options;
        private int _sender;
        private int _receiver;
        private int _size;

        /// <summary>
        /// Counts polls that found no data. More than 100 sets IsError, which with the 100 ms sleep
        /// in ReadMessage is roughly ten seconds of silence within one message.
        /// </summary>
        private int _failCount;
        /// <summary>
        /// Bytes read so far into the current buffer, used first for the 4 size bytes and then for
        /// the payload.
        /// </summary>
        private int _dataReaded;

        private readonly byte[] _sizeData = new byte[4];

        public int Header
        {
            get { return _header; }
        }

        public int Options
        {
            get { return _options; }
        }

        public int Sender
        {
            get { return _sender; }
        }

        public int Receiver
        {
            get { return _receiver; }
        }

        public int Size
        {
            get { return _size; }
        }

        public byte[] Data { get; private set; }

        public HSMessageState State { get; private set; }

        public bool IsDone
        {
            get { return State == HSMessageState.Done; }
        }

        public bool IsError { get; private set; }

        public bool IsDataCompressed
        {
            // Bit 0 of the options byte marks a zlib-compressed payload.
            get { return (_options & (1 << 0)) != 0; }
        }

        /// <summary>
        /// Advances through as many states as the available data allows, stopping when a step
        /// cannot complete or the message is done.
        /// </summary>
        public void Read(NetworkStream stream)
        {
            while (true)
            {
                bool read = ReadForState(stream);
                if (!read) // read error OR no available data
                {
                    break;
                }

                if (IsDone)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Shows the payload twice, once as characters and once as comma-separated byte values; the
        /// byte list breaks after indexes 10, 20 and so on.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            var sbr = new StringBuilder();
            for (int i = 0, count = Data != null ? Data.Length : 0; i < count; i++)
            {
                sb.Append(string.Format("{0}", (char)Data[i]));
                sbr.Append(string.Format("{0},", Data[i]));
                if (i != 0 && i % 10 == 0)
                {
                    sbr.Append("\n");
                }
            }

            return string.Format(
                "Options '{0}', Sender '{1}', Receiver '{2}', Size '{3}', Readed '{7}', State '{6}'. Data:\n" +
                "********************************\n{4}\n********************************\n{5}\n********************************\n",
                Options, Sender, Receiver, Size, sb, sbr, State, _dataReaded
            );
        }

        private bool ReadForState(NetworkStream stream)
        {
            switch (State)
            {
                case HSMessageState.Header:
                    if (!ReadByte(stream, ref _header))
                    {
                        return false;
                    }
                    
                    // Any first byte other than 6 is a framing error; 6 matches the header written
                    // by HSConnection.Send.
                    if (_header != 6)
                    {
                        IsError = true;
                        Debug.LogError(string.Format("HSMessage.Read: bad header {0}", _header));
                        return false;
                    }
                    
                    State++;
                    break;
                case HSMessageState.Options:
                    if (!ReadByte(stream, ref _options))
                    {
                        return false;
                    }
                    
                    State++;
                    break;
                case HSMessageState.Sender:
                    if (!ReadByte(stream, ref _sender))
                    {
                        return false;
                    }
                    
                    State++;
                    break;
                case HSMessageState.Receiver:
                    if (!ReadByte(stream, ref _receiver))
                    {
                        return false;
                    }
                    
                    State++;
                    _failCount = 0;
                    break;
                case HSMessageState.Size:
                    if (!ReadData(stream, _sizeData))
                    {
                        return false;
                    }

                    // The size arrives big-endian: for bytes 00 00 01 00 a little-endian host
                    // reverses them before ToInt32, giving 256.
                    if (BitConverter.IsLittleEndian)
                    {
                        Array.Reverse(_sizeData);
                    }

                    _size = BitConverter.ToInt32(_sizeData, 0);
                    // Zero and negative sizes are rejected, so every frame carries at least one
                    // payload byte.
                    if (_size <= 0)
                    {
                        IsError = true;
                        Debug.LogError(string.Format("HSMessage.Read: bad message size {0}", _size));
                        return false;
                    }
                    
                    State++;
                    Data = new byte[_size];

                    // Reset because reading the size left it at 4, and the payload must start at
                    // offset 0.
                    _dataReaded = 0;
                    _failCount = 0;
                    break;
                case HSMessageState.Data:
                    if (!ReadData(stream, Data))
                    {
                        return false;
                    }

                    // ReadData returns true only when the buffer is full, so decompression always
                    // runs on the complete payload.
                    if (IsDataCompressed)
                    {
                        UncompressData();
                    }

                    // _size is the payload size on the wire, so this still holds after Data has
                    // been replaced by the decompressed bytes.
                    if (_dataReaded == _size)
                    {
                        State = HSMessageState.Done;
                    }
                    
                    break;
            }

            return true;
        }

        private bool ReadByte(NetworkStream stream, ref int data)
        {
            // Returns false without blocking when nothing is buffered, and counts that as a failed
            // poll.
            if (!stream.DataAvailable)
            {
                _failCount++;
                IsError = _failCount > 100;
                return false;
            }

            data = stream.ReadByte();
            // -1 means the stream has ended.
            return data != -1;
        }

        private bool ReadData(NetworkStream stream, byte[] data)
        {
            if (stream.DataAvailable)
            {
                // Reads into the rest of the buffer from the saved offset; returns true only once
                // the whole buffer is filled.
                var read = stream.Read(data, _dataReaded, data.Length - _dataReaded);
                if (read > 0)
                {
                    _dataReaded += read;
                    if (_dataReaded == data.Length)
                    {
                        return true;
                    }
                }
            }

            _failCount++;
            IsError = _failCount > 100;
            return false;
        }

        /// <summary>
        /// Skips the first 4 bytes of the payload and inflates the rest as zlib data. Payloads
        /// under 5 bytes are rejected, since nothing would remain after those 4.
        /// </summary>
        private void UncompressData()
        {
            if (Data.Length < 5)
            {
                IsError = true;
                Debug.LogError(string.Format(
                    "HSMessage.UncompressData: data size in smaller than compressed header: {0}", Data.Length));
                return;
            }

            byte[] uncompressed;
            using (var stream = new MemoryStream(Data))
            {
                stream.Position = 4;
                
                var data = new byte[Data.Length - 4];
                stream.Read(data, 0, data.Length);

                uncompressed = ZlibStream.UncompressBuffer(data);
            }

            Data = uncompressed;
        }
    }
}
