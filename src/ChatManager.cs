/*
 * Stores incoming chat messages in one capped list per fixed room, plus lists for private rooms,
 * and announces each stored message. Server events add messages, clear all fixed rooms or refresh
 * a sender's name and phantom flag. Losing alliance membership clears the alliance room. Readers
 * take snapshots through GetMessages and follow the selected room through SelectedChat.
 */
using System;
using System.Collections.Generic;

using Data;


using Braredex.Vikings.Server.API;

public class ChatManager: BaseManager
{
	/// <summary>
	/// Adding the 51st message to a room removes the oldest one, so each list keeps the newest 50
	/// messages in arrival order.
	/// </summary>
	public const Int32 MAX_MESSAGES_PER_ROOM = 50;

	private readonly List<ChatData> publicMessages = new List<ChatData>();
	private readonly List<ChatData> allianceMessages = new List<ChatData>();
	private readonly List<ChatData> allianceLeadersMessages = new List<ChatData>();
	private readonly List<ChatData> enemyKingdomMessages = new List<ChatData>();

	/// <summary>
	/// Private rooms are keyed by room id and created on their first message. The clearing methods
	/// leave them untouched.
	/// </summary>
	private readonly Dictionary<Int32, List<ChatData>> roomsMessages =
		new Dictionary<Int32, List<ChatData>>();

	public event ParameterHandler<ChatData> MessagesAdded;
	public event EmptyHandler UpdateAllianceMessages;
	public event ParameterHandler<ChatRoomType> ChatSelected;
	
	public ChatManager()
	{
		CoreBase.Server.Chat.ChatMessageReceivedEvent += ChatMessageReceivedHandler;
		// Both handlers share one method name, and each event's delegate signature selects the
		// overload. The parameterless overload empties the four fixed rooms.
		CoreBase.Server.Chat.ChatCleanEvent += ChatMessageReceivedHandler;//All Messages Clean
		CoreBase.Server.Chat.ChatMessageUserNameUdateEvent += ChatOnChatMessageUserNameUdateEvent;
		CoreBase.Game.AllianceManager.AllianceChanged += AllianceChanged;
	}

	private ChatRoomType _selectedChat = ChatRoomType.Public;

	public ChatRoomType SelectedChat
	{
		get
		{
			return _selectedChat;
		}
		set
		{
			// ChatSelected fires only on an actual change.
			if (_selectedChat == value)
				return;

			_selectedChat = value;

			if (ChatSelected != null)
				ChatSelected(_selectedChat);
		}
	}

	private void ChatMessageReceivedHandler()
	{
		ClearMessages();
	}


	/// <summary>
	/// Updates the stored messages in the four fixed rooms only; private-room messages keep the old
	/// name and flag.
	/// </summary>
	private void ChatOnChatMessageUserNameUdateEvent(Int32 userId, String name, Boolean hasPhantom)
	{
		for (var i = 0; i < publicMessages.Count; i++)
		{
			var message = publicMessages[i];

			if (message.UserId == userId)
			{
				message.UpdateName(name);
				message.UpdatePhantom(hasPhantom);
			}
		}

		for (var i = 0; i < allianceMessages.Count; i++)
		{
			var message = allianceMessages[i];

			if (message.UserId == userId)
			{
				message.UpdateName(name);
				message.UpdatePhantom(hasPhantom);
			}
		}

		for (var i = 0; i < allianceLeadersMessages.Count; i++)
		{
			var message = allianceLeadersMessages[i];

			if (message.UserId == userId)
			{
				message.UpdateName(name);
				message.UpdatePhantom(hasPhantom);
			}
		}

		for (var i = 0; i < enemyKingdomMessages.Count; i++)
		{
			var message = enemyKingdomMessages[i];

			if (message.UserId == userId)
			{
				message.UpdateName(name);
				message.UpdatePhantom(hasPhantom);
			}
		}


	}


	private void AllianceChanged(UpdateTypes type)
	{
		// Only a Remove update clears the alliance room; Add and Update leave its history.
		if (type != UpdateTypes.Remove)
			return;

		allianceMessages.Clear();

		if (UpdateAllianceMessages != null)
			UpdateAllianceMessages();
	}

	public void ClearRoom(ChatRoomType type)
	{
		// Private rooms and any other type fall through unchanged.
		switch (type)
		{
			case ChatRoomType.Alliance:
				allianceMessages.Clear();
				break;

			case ChatRoomType.Public:
				publicMessages.Clear();
				break;

			case ChatRoomType.Kingdom:
				enemyKingdomMessages.Clear();
				break;

			case ChatRoomType.AllianceLeaders:
				allianceLeadersMessages.Clear();
				break;
		}
	}

	public void ClearMessages()
	{
		publicMessages.Clear();
		allianceMessages.Clear();
		allianceLeadersMessages.Clear();
		enemyKingdomMessages.Clear();
	}

	
	private void ChatMessageReceivedHandler(ChatData messageData)
	{
		// Messages from blacklisted senders are dropped before storage, so MessagesAdded is not
		// raised for them.
		if (User.BlacklistUsers.ContainsKey(messageData.UserId))
			return;

		switch (messageData.RoomType)
		{
			case ChatRoomType.Alliance:
				allianceMessages.Add(messageData);
				if (allianceMessages.Count > MAX_MESSAGES_PER_ROOM)
					allianceMessages.RemoveRange(0, allianceMessages.Count - MAX_MESSAGES_PER_ROOM);
				break;

			case ChatRoomType.Public:
				publicMessages.Add(messageData);
				if (publicMessages.Count > MAX_MESSAGES_PER_ROOM)
					publicMessages.RemoveRange(0, publicMessages.Count - MAX_MESSAGES_PER_ROOM);
				break;

			case ChatRoomType.AllianceLeaders:
				allianceLeadersMessages.Add(messageData);
				if (allianceLeadersMessages.Count > MAX_MESSAGES_PER_ROOM)
					allianceLeadersMessages.RemoveRange(0, allianceLeadersMessages.Count - MAX_MESSAGES_PER_ROOM);
				break;

			case ChatRoomType.Kingdom:
				enemyKingdomMessages.Add(messageData);
				if (enemyKingdomMessages.Count > MAX_MESSAGES_PER_ROOM)
					enemyKingdomMessages.RemoveRange(0, enemyKingdomMessages.Count - MAX_MESSAGES_PER_ROOM);
				break;
				
			case ChatRoomType.Private:
				if (!roomsMessages.ContainsKey(messageData.RoomId))
					roomsMessages[messageData.RoomId] = new List<ChatData>();

				roomsMessages[messageData.RoomId].Add(messageData);

				if (roomsMessages[messageData.RoomId].Count > MAX_MESSAGES_PER_ROOM)
					roomsMessages[messageData.RoomId].RemoveRange(0, roomsMessages[messageData.RoomId].Count -
						MAX_MESSAGES_PER_ROOM);
				break;
		}


		// Raised for every message that was not blacklisted, including types matched by no case.
		if (MessagesAdded != null)
			MessagesAdded(messageData);
	}

	/// <summary>
	/// Fixed rooms return a copy. For other types the stored private list for roomId is returned
	/// itself, or a new empty list when the id is unknown.
	/// </summary>
	public List<ChatData> GetMessages(ChatRoomType room, Int32 roomId = 0)
	{
		switch (room)
		{
			case ChatRoomType.Alliance:
				return new List<ChatData>(allianceMessages);

			case ChatRoomType.Public:
				return new List<ChatData>(publicMessages);

			case ChatRoomType.Kingdom:
				return new List<ChatData>(enemyKingdomMessages);

			case ChatRoomType.AllianceLeaders:
				return new List<ChatData>(allianceLeadersMessages);

			default:
				if (!roomsMessages.ContainsKey(roomId))
					return new List<ChatData>();

				return roomsMessages[roomId];
		}
	}
}
