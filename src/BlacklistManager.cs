/*
 * Applies server blacklist updates to User.BlacklistUsers and reports the affected user ids
 * through BlacklistChanged. It also fetches single-user info on request, caching each UserData the
 * server returns so later lookups for that id answer at once. Only one uncached request may be
 * pending, held in _callBackAction until the server's info event arrives.
 */
using System;
using System.Collections.Generic;
using Data;
using UnityEngine;
using Braredex.Vikings.Server.API;

    public class BlacklistManager : BaseManager
    {

        public event UpdateHandler<List<int>> BlacklistChanged;

        private System.Action<Data.UserData> _callBackAction;
        private Dictionary<int, Data.UserData> _cachedUsers = new Dictionary<int, Data.UserData>();

        public BlacklistManager()
        {
            CoreBase.Server.BlackList.BlacklistUpdateEvent += UpdateHandler;
            CoreBase.Server.BlackList.BlacklistInfoEvent += UserInfoHandler;
        }

        private void UserInfoHandler(Data.UserData data)
        {
            _cachedUsers.Add(data.Id, data);
            if (_callBackAction != null)
            {
                _callBackAction(data);
            }
            // Cleared after the call, so the callback runs once per reply.
            _callBackAction = null;
        }

        /// <summary>
        /// Add stores or overwrites by id, Update merges only into existing entries, and Remove
        /// deletes only existing ones; every id in the batch is reported, even if nothing changed
        /// for it.
        /// </summary>
        private void UpdateHandler(UpdateTypes type, Data.BlacklistUserEventData userData)
        {
            List<int> updatedUids = new List<int>();
            
            foreach (var user in userData.List)
            {
                switch (type)
                {
                    case UpdateTypes.Add:
                        CoreBase.Game.User.BlacklistUsers[user.Id] = user;
                        break;
                    case UpdateTypes.Update:
                        if (CoreBase.Game.User.BlacklistUsers.ContainsKey(user.Id))
                        {
                            CoreBase.Game.User.BlacklistUsers[user.Id].Update(user);
                        }
                        break;
                    case UpdateTypes.Remove:
                        if (CoreBase.Game.User.BlacklistUsers.ContainsKey(user.Id))
                        {
                            CoreBase.Game.User.BlacklistUsers.Remove(user.Id);
                        }
                        break;
                }
                updatedUids.Add(user.Id);
            }

            if (BlacklistChanged != null)
            {
                BlacklistChanged(type, updatedUids);
            }

        }

        /// <summary>
        /// A cache hit calls back synchronously; a miss stores the callback and sends the request,
        /// and a second miss before the reply throws.
        /// </summary>
        public void GetUserInfo(int uid, System.Action<Data.UserData> callback)
        {
            if (_callBackAction != null)
            {
                throw new Exception("Userinfo command was already send!");
            }

            if (_cachedUsers.ContainsKey(uid))
            {
                callback(_cachedUsers[uid]);
                return;
            }
            else
            {
                _callBackAction = callback;
                CoreBase.Server.BlackList.LoadBlackuser(uid);    
            }
            

        }

    }
