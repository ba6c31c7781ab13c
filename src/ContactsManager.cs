using System;
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;

/// <summary>
/// Keeps User.Contacts in step with the contact pushes and fetches a contact's full user data.
/// </summary>
public class ContactsManager : BaseManager
{
    public event UpdateHandler<List<int>> ContactsChanged;

    private Action<UserData> _callBackAction;
    private readonly Dictionary<int, UserData> _cachedUsers = new Dictionary<int, UserData>();

    public ContactsManager()
    {
        CoreBase.Server.Contacts.ContactsChanged += UpdateHandler;
        CoreBase.Server.Contacts.ContactInfo += UserInfoHandler;
    }

    private void UserInfoHandler(UserData data)
    {
        _cachedUsers[data.Id] = data;
        Action<UserData> callback = _callBackAction;
        _callBackAction = null;
        if (callback != null)
        {
            callback(data);
        }
    }

    /// <summary>
    /// Add puts (or replaces) the contact, Update refreshes a known one, Remove drops it and its
    /// cached user data. Every id of the push is reported to listeners.
    /// </summary>
    private void UpdateHandler(UpdateTypes type, ContactEventData contactData)
    {
        List<int> updatedUids = new List<int>();
        Dictionary<int, ContactData> contacts = User.Contacts;

        foreach (ContactData contact in contactData.List)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                    contacts[contact.Id] = contact;
                    break;
                case UpdateTypes.Update:
                    if (contacts.ContainsKey(contact.Id))
                    {
                        contacts[contact.Id].Update(contact);
                    }
                    break;
                case UpdateTypes.Remove:
                    contacts.Remove(contact.Id);
                    _cachedUsers.Remove(contact.Id);
                    break;
            }
            updatedUids.Add(contact.Id);
        }

        if (ContactsChanged != null)
        {
            ContactsChanged(type, updatedUids);
        }
    }

    /// <summary>
    /// A cached user calls back at once; otherwise the contact is loaded and the callback runs when
    /// the server's contact info arrives. A newer request replaces a pending callback.
    /// </summary>
    public void GetUserInfo(int uid, Action<UserData> callback)
    {
        UserData user;
        if (_cachedUsers.TryGetValue(uid, out user))
        {
            callback(user);
            return;
        }

        _callBackAction = callback;
        CoreBase.Server.Contacts.LoadContact(uid);
    }
}
