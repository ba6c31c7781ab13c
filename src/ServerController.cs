/*
 * Ties the socket to the plugins. The constructor subscribes MessageHandler to the socket's
 * Message event, then builds the plugins. A plugin can register its listeners through
 * AddServerEventListener from its own constructor, as MailPlugin does. Each received text then
 * goes through MessageHandler, which parses it, then Dispatch, which hands out each event, then
 * Call, which runs each handler. The plugins send requests back out through SendGameMessage. The
 * _listeners table is the one piece of state that registration and dispatch share.
 */
using System;
using System.Collections.Generic;
using HSServer;
using Server;
using SimpleJson;

/// <summary>
/// Holds the server plugins and hands them the server's events. Each received message is a JSON
/// array of event objects (a bare object is taken as one event) whose "e" field names the event.
/// Every event is raised on Event and then given to the listeners of its name, compared ignoring
/// case. Listeners may be added or removed while an event is handed out.
/// </summary>
public class ServerController
{
    public delegate void ServerEventHandler(SocketEventData data);

    /// <summary>
    /// Event names map to handler lists, so "MAL.ADD" and "mal.add" share one list. A field
    /// initializer fills this in before the constructor body runs, so plugins that register while
    /// they are being built already find it there.
    /// </summary>
    private readonly Dictionary<string, List<ServerEventHandler>> _listeners =
        new Dictionary<string, List<ServerEventHandler>>(StringComparer.OrdinalIgnoreCase);

    private readonly ServerSocket _socket;

    public ServerController(ServerSocket socket)
    {
        _socket = socket;
        _socket.Message += MessageHandler;

        Error = new ErrorPlugin(this);
        Balancer = new BalancerPlugin(this);
        Game = new GamePlugin(this);
        User = new UserPlugin(this);
        City = new CityPlugin(this);
        Building = new BuildingPlugin(this);
        Research = new ResearchPlugin(this);
        Unit = new UnitPlugin(this);
        Hero = new HeroPlugin(this);
        Item = new ItemPlugin(this);
        Craft = new CraftPlugin(this);
        March = new MarchPlugin(this);
        Kingdom = new KingdomPlugin(this);
        Alliance = new AlliancePlugin(this);
        Assault = new AssaultPlugin(this);
        Mail = new MailPlugin(this);
        Chat = new ChatPlugin(this);
        Contacts = new ContactPlugin(this);
        BlackList = new BlackListPlugin(this);
        Enemy = new EnemyPlugin(this);
        Recovery = new RecoveryPlugin(this);
        Resurrection = new ResurrectionPlugin(this);
        Quest = new QuestPlugin(this);
        Task = new TaskPlugin(this);
        Competitions = new CompetitionsPlugin(this);
        Ratings = new RatingPlugin(this);
        Bank = new BankPlugin(this);
        VipStatus = new VipStatusPlugin(this);
        News = new NewsPlugin(this);
        Popup = new PopupPlugin(this);
        Social = new SocialPlugin(this);
        Facebook = new FacebookPlugin(this);
        Mat = new MatPlugin(this);
        Achievement = new AchievementPlugin(this);
    }

    /// <summary>
    /// Raised for every received event, before the listeners of its name.
    /// </summary>
    public event ServerEventHandler Event;

    /// <summary>
    /// Local time of the last received event.
    /// </summary>
    public DateTime LastMessageTime { get; private set; }

    public ErrorPlugin Error { get; private set; }
    public BalancerPlugin Balancer { get; private set; }
    public GamePlugin Game { get; private set; }
    public UserPlugin User { get; private set; }
    public CityPlugin City { get; private set; }
    public BuildingPlugin Building { get; private set; }
    public ResearchPlugin Research { get; private set; }
    public UnitPlugin Unit { get; private set; }
    public HeroPlugin Hero { get; private set; }
    public ItemPlugin Item { get; private set; }
    public CraftPlugin Craft { get; private set; }
    public MarchPlugin March { get; private set; }
    public KingdomPlugin Kingdom { get; private set; }
    public AlliancePlugin Alliance { get; private set; }
    public AssaultPlugin Assault { get; private set; }
    public MailPlugin Mail { get; private set; }
    public ChatPlugin Chat { get; private set; }
    public ContactPlugin Contacts { get; private set; }
    public BlackListPlugin BlackList { get; private set; }
    public EnemyPlugin Enemy { get; private set; }
    public RecoveryPlugin Recovery { get; private set; }
    public ResurrectionPlugin Resurrection { get; private set; }
    public QuestPlugin Quest { get; private set; }
    public TaskPlugin Task { get; private set; }
    public CompetitionsPlugin Competitions { get; private set; }
    public RatingPlugin Ratings { get; private set; }
    public BankPlugin Bank { get; private set; }
    public VipStatusPlugin VipStatus { get; private set; }
    public NewsPlugin News { get; private set; }
    public PopupPlugin Popup { get; private set; }
    public SocialPlugin Social { get; private set; }
    public FacebookPlugin Facebook { get; private set; }
    public MatPlugin Mat { get; private set; }
    public AchievementPlugin Achievement { get; private set; }

    /// <summary>
    /// A list is made on the first add for a name. No check is made for duplicates, so a handler
    /// added twice runs twice for each event.
    /// </summary>
    public void AddServerEventListener(string e, ServerEventHandler handler)
    {
        List<ServerEventHandler> list;
        if (!_listeners.TryGetValue(e, out list))
        {
            list = new List<ServerEventHandler>();
            _listeners[e] = list;
        }
        list.Add(handler);
    }

    /// <summary>
    /// An unknown name is ignored. List.Remove takes out only the first occurrence of the handler,
    /// and an emptied list stays in the table.
    /// </summary>
    public void RemoveServerEventListener(string e, ServerEventHandler handler)
    {
        List<ServerEventHandler> list;
        if (_listeners.TryGetValue(e, out list))
        {
            list.Remove(handler);
        }
    }

    /// <summary>
    /// Sends the JSON text of a request on the game connection.
    /// </summary>
    public void SendGameMessage(string json)
    {
        // This always goes to the game connection, never the balancer. SendGame sends the text as
        // UTF-8 bytes, tagged with the JSON type byte.
        _socket.SendGame(TYPES.JSON, json);
    }

    /// <summary>
    /// Text that fails to parse is logged and dropped, and so is a parse that yields null. In both
    /// cases no event is raised and LastMessageTime is left as it was.
    /// </summary>
    private void MessageHandler(string message)
    {
        JSONNode root;
        try
        {
            root = JSON.Parse(message);
        }
        catch (Exception e)
        {
            CoreBase.LogError("ServerController: bad message '{0}': {1}", message, e.Message);
            return;
        }

        if (root == null)
        {
            return;
        }

        // A bare object such as {"e":"mal.add"} is dispatched once. An array holding two objects
        // is dispatched twice, in array order. An empty array dispatches nothing.
        JSONArray events = root as JSONArray;
        if (events == null)
        {
            Dispatch(root);
            return;
        }

        for (int i = 0; i < events.Count; i++)
        {
            Dispatch(events[i]);
        }
    }

    private void Dispatch(JSONNode node)
    {
        SocketEventData data = new SocketEventData { Data = node };
        // This is set per event and before any handler runs, so a handler reads the time of its
        // own event.
        LastMessageTime = DateTime.Now;

        // Each subscriber is called separately through Call. A multicast invoke would stop at the
        // first subscriber that throws, and the later ones would miss the event.
        ServerEventHandler all = Event;
        if (all != null)
        {
            foreach (ServerEventHandler handler in all.GetInvocationList())
            {
                Call(handler, data);
            }
        }

        List<ServerEventHandler> list;
        // An event with no name, or one nobody listens for, reaches only the Event subscribers.
        if (string.IsNullOrEmpty(data.ActionField) || !_listeners.TryGetValue(data.ActionField, out list))
        {
            return;
        }

        // A copy, as listeners change the list while they run.
        foreach (ServerEventHandler handler in list.ToArray())
        {
            Call(handler, data);
        }
    }

    /// <summary>
    /// A failing handler is logged; the other handlers and events still run.
    /// </summary>
    private static void Call(ServerEventHandler handler, SocketEventData data)
    {
        try
        {
            handler(data);
        }
        catch (Exception e)
        {
            // The whole exception is logged, stack included, and the exception goes no further.
            CoreBase.LogError("ServerController: handler of '{0}' failed: {1}", data.ActionField, e);
        }
    }
}
