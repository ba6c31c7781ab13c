using System;
using System.Collections.Generic;
using System.Text;
using HSServer;

/// <summary>
/// The client's two server connections: the balancer (login server) and the game server.
/// HSConnection reports its events on its own thread; they are queued there and raised on the main
/// thread by Update, which CoreBase calls every frame, so handlers may use the engine.
/// </summary>
public class ServerSocket : IDisposable
{
    private readonly Queue<Action> _events = new Queue<Action>();

    public ServerSocket()
    {
        BalancerSocket = new HSConnection(e => Enqueue(() => BalancerEventHandler(e)));
        GameSocket = new HSConnection(e => Enqueue(() => GameEventHandler(e)));
    }

    public event EmptyHandler BalancerConnected;
    public event EmptyHandler BalancerDisconnected;
    public event ParameterHandler<HSErrorEventArgs> BalancerError;

    public event EmptyHandler GameConnected;
    public event EmptyHandler GameDisconnected;
    public event ParameterHandler<HSErrorEventArgs> GameError;

    /// <summary>
    /// The text of every message received on either connection.
    /// </summary>
    public event ParameterHandler<string> Message;

    public HSConnection BalancerSocket { get; private set; }

    public HSConnection GameSocket { get; private set; }

    /// <summary>
    /// Set when the Connected event is raised, so a handler of that event can already send.
    /// </summary>
    public bool IsBalancerConnected { get; private set; }

    public bool IsGameConnected { get; private set; }

    /// <summary>
    /// Starts the connect; the result arrives later as BalancerConnected or BalancerError.
    /// </summary>
    public bool BalanserConnect(string ip, int port)
    {
        return BalancerSocket.Connect(ip, port, true);
    }

    public bool GameConnect(string host, int port)
    {
        return GameSocket.Connect(host, port, true);
    }

    public void DisconnectBalancer(bool wait)
    {
        IsBalancerConnected = false;
        BalancerSocket.Disconnect(wait);
    }

    public void DisconnectGame(bool wait)
    {
        IsGameConnected = false;
        GameSocket.Disconnect(wait);
    }

    public void SendBalanser(TYPES type, string json)
    {
        BalancerSocket.Send((byte)type, Encoding.UTF8.GetBytes(json));
    }

    public void SendGame(TYPES type, string json)
    {
        GameSocket.Send((byte)type, Encoding.UTF8.GetBytes(json));
    }

    /// <summary>
    /// Raises the queued events in the order they arrived, including those queued meanwhile.
    /// </summary>
    public void Update()
    {
        while (true)
        {
            Action next;
            lock (_events)
            {
                if (_events.Count == 0)
                {
                    return;
                }
                next = _events.Dequeue();
            }
            next();
        }
    }

    public void Dispose()
    {
        IsBalancerConnected = false;
        IsGameConnected = false;
        BalancerSocket.Dispose();
        GameSocket.Dispose();
    }

    public override string ToString()
    {
        return string.Format("balancer {0}:{1} connected={2}, game {3}:{4} connected={5}",
            BalancerSocket.Host, BalancerSocket.Port, IsBalancerConnected,
            GameSocket.Host, GameSocket.Port, IsGameConnected);
    }

    private void Enqueue(Action action)
    {
        lock (_events)
        {
            _events.Enqueue(action);
        }
    }

    private void BalancerEventHandler(HSEvent e)
    {
        switch (e.Type)
        {
            case HSEventType.Connected:
                IsBalancerConnected = true;
                if (BalancerConnected != null) BalancerConnected();
                break;
            case HSEventType.Disconnected:
                IsBalancerConnected = false;
                if (BalancerDisconnected != null) BalancerDisconnected();
                break;
            case HSEventType.Error:
                if (BalancerError != null) BalancerError(new HSErrorEventArgs(e.ErrorText));
                break;
            case HSEventType.Message:
                MessageHandler(e);
                break;
        }
    }

    private void GameEventHandler(HSEvent e)
    {
        switch (e.Type)
        {
            case HSEventType.Connected:
                IsGameConnected = true;
                if (GameConnected != null) GameConnected();
                break;
            case HSEventType.Disconnected:
                IsGameConnected = false;
                if (GameDisconnected != null) GameDisconnected();
                break;
            case HSEventType.Error:
                if (GameError != null) GameError(new HSErrorEventArgs(e.ErrorText));
                break;
            case HSEventType.Message:
                MessageHandler(e);
                break;
        }
    }

    private void MessageHandler(HSEvent e)
    {
        if (e.Message == null || Message == null)
        {
            return;
        }
        Message(Encoding.UTF8.GetString(e.Message));
    }
}
