/*
 * Links city-level server traffic to the client. The constructor registers handlers for name,
 * skin, position, resource, gold, population, boost-skin and phantom messages. Most of them unpack
 * a few payload fields, or wrap the payload in a data object, and raise a public event if anything
 * subscribed. UpdateCitySkinHandler is the exception: it first rewrites the BoostSkin of
 * CoreBase.Game.User.CurrentCity and then raises an argument-less event, so its subscribers read
 * the new value from that shared state. The request methods send rename and relocation commands
 * through SendAndWait, encoding money flags as 1 or 0.
 */
using Data;
using Server;
using UnityEngine;

namespace Server
{
    using Braredex.Vikings.Server.API;

    public class CityPlugin : BasePlugin
    {
        /// <summary>
        /// Incoming message names, each used as a listener key in the constructor below.
        /// </summary>
        public const string CITY_NAME_UPDATE = "cty.nam";
        public const string CITY_POSITION_UPDATE = "cty.cod";
        public const string CITY_RESOURCE_UPDATE = "rss.upd";
        public const string CITY_RESOURCE_ANIMATED_CHANGE = "rss.chn";
        public const string CITY_GOLD_ANIMATED_CHANGE = "mny.chn";
        public const string CITY_MANA_UPDATE = "mna.upd";
        public const string POPULATION_UPDATE = "pop.upd";
        public const string CITY_SKIN_UPDATE = "cty.csi";
        public const string CITY_BUILDERS_ADD = "blr.add";
        public const string CITY_BUILDERS_UPDATE = "blr.upd";

        public const string SUCCESS_CITY_RENAME = "act.ctr";
        public const string SUCCESS_CITY_BUY = "act.cta";
        public const string SUCCESS_CITY_RELOCATE = "act.ctp";
        public const string SUCCESS_PORTAL_USE = "act.pru";
        public const string SUCCESS_PORTAL_SPEED_UP = "act.prs";
        public const string BUILDING_BUY_BUILDER = "act.blq";

        /// <summary>
        /// REPLACE_CITY holds the same string as SUCCESS_CITY_RELOCATE, so a request built from
        /// either name is identical; ReplaceCity uses this one.
        /// </summary>
        public const string REPLACE_CITY = "act.ctp";
        public const string REPLACE_KINGDOM_CITY = "act.ctk";
        public const string REPLACE_KINGDOM_CITY_BATTLE = "act.ckb";
        public const string RETURN_KINGDOM_CITY_BATTLE = "act.ckr";

        public const string CITY_PHANTOM_ADD = "cty.phn";
        public const string CITY_PHANTOM_REMOVE = "cty.phd";

        public const string ADD_CITY_SKIN = "skn.add";
        public const string UPDATE_CITY_SKIN = "skn.upd";

        public CityPlugin(ServerController server)
        {
            server.AddServerEventListener(CITY_NAME_UPDATE, CityNameUpdateHandler);
            server.AddServerEventListener(CITY_SKIN_UPDATE, CitySkinUpdateHandler);
            server.AddServerEventListener(CITY_POSITION_UPDATE, CityPositionUpdateHandler);
            server.AddServerEventListener(CITY_RESOURCE_UPDATE, CityResourceUpdateHandler);
            server.AddServerEventListener(CITY_RESOURCE_ANIMATED_CHANGE, CityResourceAnimatedChangeHandler);
            server.AddServerEventListener(CITY_GOLD_ANIMATED_CHANGE, CityGoldAnimatedChangeHandler);
            server.AddServerEventListener(POPULATION_UPDATE, PopulationUpdateHandler);

            // Adding and updating a boost skin share one handler, which decides from the payload
            // whether to refresh the existing skin or replace it.
            server.AddServerEventListener(ADD_CITY_SKIN, UpdateCitySkinHandler);
            server.AddServerEventListener(UPDATE_CITY_SKIN, UpdateCitySkinHandler);

            server.AddServerEventListener(CITY_PHANTOM_ADD, CityPhantomAddHandlerHandler);
            server.AddServerEventListener(CITY_PHANTOM_REMOVE, CityPhantomRemoveHandler);
        }

        /// <summary>
        /// Signature for PopulationChanged: the city id taken from cid and the population parsed
        /// from the ppl subtree.
        /// </summary>
        public delegate void PopulationHandler(int id, PopulationData data);

        public event Parameter2Handler<int, string> CityNameChanged;
        public event Parameter2Handler<int, int> CitySkinChanged;
        public event Parameter2Handler<int, Point> CityPositionChanged;
        public event ParameterHandler<CityResourceEventData> CityResourceChanged;
        public event ParameterHandler<CityResourceAnimatedEventData> CityResourceAnimatedChanged;
        public event Parameter2Handler<int, bool> GoldAnimationChanged;
        public event PopulationHandler PopulationChanged;
        /// <summary>
        /// Carries no data, so subscribers must read CurrentCity.BoostSkin, which may be null after
        /// the handler clears it.
        /// </summary>
        public event EmptyHandler UpdateBoostSkin;
        /// <summary>
        /// Receives a CityPhantomData on add and null on remove, so subscribers must treat null as
        /// removal.
        /// </summary>
        public event ParameterHandler<CityPhantomData> CityPhantomChanged;

        #region Request Methods

        /// <summary>
        /// Paying with money is sent as m = 1 and not paying as m = 0.
        /// </summary>
        public void Rename(int cityId, string name, bool money)
        {
            SendAndWait(RequestBuilder.Build(SUCCESS_CITY_RENAME)
                .AddParam("cid", cityId)
                .AddParam("n", name)
                .AddParam("m", money ? 1 : 0));
        }

        public void ReplaceCity(int cityId, int x, int y, bool money)
        {
            SendAndWait(RequestBuilder.Build(REPLACE_CITY)
                .AddParam("cid", cityId)
                .AddParam("lx", x)
                .AddParam("ly", y)
                .AddParam("m", money ? 1 : 0));
        }

        public void ReplaceKingdomCity(int cityId, int x, int y, int kingdomId)
        {
            SendAndWait(RequestBuilder.Build(REPLACE_KINGDOM_CITY)
                .AddParam("cid", cityId)
                .AddParam("lx", x)
                .AddParam("ly", y)
                .AddParam("kid", kingdomId));
        }

        /// <summary>
        /// Besides the target coordinates and kingdom, this sends the timer id as eid.
        /// ReturnKingdomCityBattle sends the same cid, eid and m, but no coordinates.
        /// </summary>
        public void ReplaceKingdomCityBattle(int cityId, int x, int y, int kingdomId, int timerId, bool money)
        {
            SendAndWait(RequestBuilder.Build(REPLACE_KINGDOM_CITY_BATTLE)
                .AddParam("cid", cityId)
                .AddParam("lx", x)
                .AddParam("ly", y)
                .AddParam("kid", kingdomId)
                .AddParam("eid", timerId)
                .AddParam("m", money ? 1 : 0));
        }

        public void ReturnKingdomCityBattle(int cityId, int timerId, bool money)
        {
            SendAndWait(RequestBuilder.Build(RETURN_KINGDOM_CITY_BATTLE)
                .AddParam("cid", cityId)
                .AddParam("eid", timerId)
                .AddParam("m", money ? 1 : 0));
        }

        #endregion

        #region Response Handlers

        /// <summary>
        /// Updates the shared boost skin before notifying. If a skin already exists and sid is 0,
        /// the payload is treated as a timer refresh of that skin. Any other case, meaning no skin
        /// yet or a nonzero sid, replaces it with a new CityBoostSkinData built from skn. Example:
        /// an existing skin with sid 0 and RemainingTime 30 is updated and kept, while the same
        /// message with RemainingTime 0.4 updates it and then clears it to null.
        /// </summary>
        void UpdateCitySkinHandler(SocketEventData data)
        {
            var boostSkin = CoreBase.Game.User.CurrentCity.BoostSkin;
            var id = data.Data["skn"]["sid"].AsInt;

            if (boostSkin != null && id == 0)
            {
                var timer = new TimerData(data.Data["skn"], data.ReceiveTime);
                CoreBase.Game.User.CurrentCity.BoostSkin.Update(timer);

                // A remaining time below 1.0 counts as expired, so the skin is removed rather than
                // kept with a fraction left.
                if (timer.RemainingTime < 1.0f)
                {
                    CoreBase.Game.User.CurrentCity.BoostSkin = null;
                }
            }
            else
            {
                CoreBase.Game.User.CurrentCity.BoostSkin = new CityBoostSkinData(data.Data["skn"], data.ReceiveTime);
            }
            
            // Raised on every path, including after the skin was cleared.
            if(UpdateBoostSkin != null)
                UpdateBoostSkin();
        }

        /// <summary>
        /// v is passed as the int argument and a as the bool.
        /// </summary>
        private void CityGoldAnimatedChangeHandler(SocketEventData data)
        {
            if (GoldAnimationChanged != null)
                GoldAnimationChanged(data.GetInt("v"), data.Data["a"].AsBool);
        }

        void CityNameUpdateHandler(SocketEventData data) {
            if (CityNameChanged != null)
                CityNameChanged(data.GetInt("cid"), data.GetString("n"));
        }

        void CitySkinUpdateHandler(SocketEventData data) {
            if (CitySkinChanged != null)
                CitySkinChanged(data.GetInt("cid"), data.GetInt("csi"));
        }

        /// <summary>
        /// The Point is built from x, y and kid, in that order.
        /// </summary>
        void CityPositionUpdateHandler(SocketEventData data) {
            if (CityPositionChanged != null)
                CityPositionChanged(data.GetInt("cid"), new Point(data.GetInt("x"), data.GetInt("y"), data.GetInt("kid")));
        }

        void CityResourceUpdateHandler(SocketEventData data) {
            if (CityResourceChanged != null)
                CityResourceChanged(new CityResourceEventData(data));
        }

        void CityResourceAnimatedChangeHandler(SocketEventData data)
        {
            if (CityResourceAnimatedChanged != null)
                CityResourceAnimatedChanged(new CityResourceAnimatedEventData(data));
        }

        void PopulationUpdateHandler(SocketEventData data)
        {
            if (PopulationChanged != null)
                PopulationChanged(data.GetInt("cid"), new PopulationData(data.Data["ppl"]));
        }

        void CityPhantomAddHandlerHandler(SocketEventData data)
        {
            if (CityPhantomChanged != null)
                CityPhantomChanged(new CityPhantomData(data.Data));
        }

        /// <summary>
        /// The payload is ignored; null tells subscribers the phantom is gone.
        /// </summary>
        void CityPhantomRemoveHandler(SocketEventData data) {
            if (CityPhantomChanged != null)
                CityPhantomChanged(null);
        }

        #endregion
    }
}
