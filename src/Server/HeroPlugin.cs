/*
 * Turns hero actions into server requests and server hero pushes into one event. Every request
 * method builds its message with RequestBuilder, puts the city id in "cid" and sends it with
 * SendAndWait. The constructor subscribes two handlers to the server's hero pushes. Both raise
 * HeroChanged, with Add or Update respectively, passing a HeroEventData built from the incoming
 * event. The plugin keeps no hero state of its own.
 */
using Data;

namespace Server
{
	/// <summary>
	/// Hero requests (name, skills, skill sets, armor) and HeroChanged for the hero updates the
	/// server sends. Where a request can be paid for, the money flag goes out as 1 or 0 in "m";
	/// otherwise an owned item is used.
	/// </summary>
	public class HeroPlugin : BasePlugin
	{
		/// <summary>
		/// Pushes from the server; HeroChanged is raised only for these two, so it never carries
		/// UpdateTypes.Remove.
		/// </summary>
		public const string HERO_ADD = "hro.add";
		public const string HERO_UPDATE = "hro.upd";

		/// <summary>
		/// Request names sent by the methods below.
		/// </summary>
		public const string HERO_RENAME = "act.hrn";
		public const string HERO_RESET_SKILLS = "act.hrs";
		public const string HERO_UPGRADE_SKILL = "act.hsu";
		public const string HERO_CREATE_SET = "act.hsc";
		public const string HERO_UPDATE_SET_NAME = "act.hsn";
		public const string HERO_RESAVE_SET = "act.hss";
		public const string HERO_DELETE_SET = "act.hsd";
		public const string HERO_ACTIVATE_SET = "act.hsa";
		public const string HERO_ADD_ARMOR = "act.hra";
		public const string HERO_REMOVE_ARMOR = "act.hrm";

		/// <summary>
		/// Listeners exist only once this plugin is built; HeroChanged fires only when someone has
		/// subscribed.
		/// </summary>
		public HeroPlugin(ServerController server)
		{
			server.AddServerEventListener(HERO_ADD, HeroAddHandler);
			server.AddServerEventListener(HERO_UPDATE, HeroUpdateHandler);
		}

		public event UpdateHandler<HeroEventData> HeroChanged;

		public void RenameHero(int cityId, string name, bool money)
		{
			SendAndWait(RequestBuilder.Build(HERO_RENAME)
				.AddParam("cid", cityId)
				.AddParam("n", name)
				.AddParam("m", money ? 1 : 0));
		}

		/// <summary>
		/// The flag defaults to false, so "m" goes out as 0 unless the caller passes true.
		/// </summary>
		public void ResetSkills(int cityId, bool money = false)
		{
			SendAndWait(RequestBuilder.Build(HERO_RESET_SKILLS)
				.AddParam("cid", cityId)
				.AddParam("m", money ? 1 : 0));
		}

		/// <summary>
		/// Sends only the skill id in "skl", with no money flag.
		/// </summary>
		public void UpgradeHeroSkill(int cityId, int skillId)
		{
			SendAndWait(RequestBuilder.Build(HERO_UPGRADE_SKILL)
				.AddParam("cid", cityId)
				.AddParam("skl", skillId));
		}

		/// <summary>
		/// The caller chooses the set id; it goes in "sid" together with the name in "n".
		/// </summary>
		public void CreateSet(int cityId, int setId, string name)
		{
			SendAndWait(RequestBuilder.Build(HERO_CREATE_SET)
				.AddParam("cid", cityId)
				.AddParam("sid", setId)
				.AddParam("n", name));
		}

		public void UpdateSetName(int cityId, int setId, string name)
		{
			SendAndWait(RequestBuilder.Build(HERO_UPDATE_SET_NAME)
				.AddParam("cid", cityId)
				.AddParam("sid", setId)
				.AddParam("n", name));
		}

		/// <summary>
		/// Saves the hero's current skills and armor into the set.
		/// </summary>
		public void ResaveSet(int cityId, int setId)
		{
			SendAndWait(RequestBuilder.Build(HERO_RESAVE_SET)
				.AddParam("cid", cityId)
				.AddParam("sid", setId));
		}

		public void DeleteSet(int cityId, int setId)
		{
			SendAndWait(RequestBuilder.Build(HERO_DELETE_SET)
				.AddParam("cid", cityId)
				.AddParam("sid", setId));
		}

		public void ActivateSet(int cityId, int setId, bool money)
		{
			SendAndWait(RequestBuilder.Build(HERO_ACTIVATE_SET)
				.AddParam("cid", cityId)
				.AddParam("sid", setId)
				.AddParam("m", money ? 1 : 0));
		}

		/// <summary>
		/// Puts the stored armor with this key into the hero's slot.
		/// </summary>
		public void AddArmor(int cityId, int armorKey, int slotId)
		{
			SendAndWait(RequestBuilder.Build(HERO_ADD_ARMOR)
				.AddParam("cid", cityId)
				.AddParam("akk", armorKey)
				.AddParam("slt", slotId));
		}

		/// <summary>
		/// Only the slot is sent, so the request does not say which armor leaves it.
		/// </summary>
		public void RemoveArmor(int cityId, int slotId)
		{
			SendAndWait(RequestBuilder.Build(HERO_REMOVE_ARMOR)
				.AddParam("cid", cityId)
				.AddParam("slt", slotId));
		}

		private void HeroAddHandler(SocketEventData data)
		{
			if (HeroChanged != null)
			{
				// The event is wrapped unchanged and handed on; applying it to the hero is up to
				// subscribers.
				HeroChanged(UpdateTypes.Add, new HeroEventData(data));
			}
		}

		private void HeroUpdateHandler(SocketEventData data)
		{
			if (HeroChanged != null)
			{
				HeroChanged(UpdateTypes.Update, new HeroEventData(data));
			}
		}
	}
}
