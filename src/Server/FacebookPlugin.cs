/*
 * Links an account to Facebook. Add, ChangeLoginID and UseFBAvatar send requests, and the
 * constructor routes six server message keys to handlers that raise matching events. The three
 * association outcomes carry FacebookEventData built from the message, while the add, has-id and
 * change-user-id replies carry nothing. The add and change-user-id keys serve both as the request
 * key and as the reply key that is listened for.
 */
namespace Server
{
	public class FacebookPlugin : BasePlugin
	{
		public const string ADD = "fbc.add2";
		public const string USE_FB_AVATAR = "fba.upd";
		public const string CHANGE_USER_ID = "fba.awp";
		public const string ASSOCIATION_SUCCESS = "fbc.sca";
		public const string ALREADY_ASSOCIATED = "fbc.ara";
		public const string OTHER_ASSOCIATED = "fbc.apa";
		public const string HAS_FB_ID = "fbc.cnl";

		public FacebookPlugin(ServerController server) 
		{
			server.AddServerEventListener(ADD, new ServerController.ServerEventHandler(AddHandler));
			server.AddServerEventListener(ASSOCIATION_SUCCESS, new ServerController.ServerEventHandler(AssociationSuccessHandler));
			server.AddServerEventListener(ALREADY_ASSOCIATED, new ServerController.ServerEventHandler(AlreadyAssociatedHandler));
			server.AddServerEventListener(OTHER_ASSOCIATED, new ServerController.ServerEventHandler(OtherAssociatedHandler));
			server.AddServerEventListener(HAS_FB_ID, new ServerController.ServerEventHandler(HasFacebookIdHandler));
			server.AddServerEventListener(CHANGE_USER_ID, new ServerController.ServerEventHandler(ChangeUserIdHandler));
		}
		
		public event EmptyHandler OnAdd;
		public event ParameterHandler<Data.FacebookEventData> OnSuccessAssociation;
		public event ParameterHandler<Data.FacebookEventData> OnAlreadyAssociated;
		public event ParameterHandler<Data.FacebookEventData> OnOtherAssociated;
		public event EmptyHandler OnHasFacebookId;
		public event EmptyHandler ChangeUserId;
		
		/// <summary>
		/// Only facebookId and accessToken are required, but omitted fields are still sent. For
		/// example, Add(id, token) sends fn, ct, cnt, em, gr and avu as empty strings and bd and fc
		/// as 0.
		/// </summary>
		public void Add(string facebookId, string accessToken, string userName = "", long birthday = 0, string city = "", string country = "", 
						string email = "", string gender = "", int friendsCount = 0, string avatarURL = "")
		{			
			SendAndWait(RequestBuilder.Build(ADD)
				.AddParam("fid", facebookId)
				.AddParam("fat", accessToken)
				.AddParam("fn", userName)
				.AddParam("bd", birthday)
				.AddParam("ct", city)
				.AddParam("cnt", country)
				.AddParam("em", email)
				.AddParam("gr", gender)
				.AddParam("fc", friendsCount)
				.AddParam("avu", avatarURL));
		}
		
		
		public void ChangeLoginID(string lid)
		{
			SendAndWait(RequestBuilder.Build(CHANGE_USER_ID)
				.AddParam("lid", lid));
		}
		
		/// <summary>
		/// The flag defaults to false, so UseFBAvatar(id) sends av=0, and passing true sends av=1.
		/// </summary>
		public void UseFBAvatar(string facebookId, bool useFBAvatar = false)
		{
			SendAndWait(RequestBuilder.Build(USE_FB_AVATAR)
				.AddParam("av", useFBAvatar ? 1 : 0)
				.AddParam("fid", facebookId));
		}
		/// <summary>
		/// Handlers behind EmptyHandler events ignore the message data entirely.
		/// </summary>
		private void ChangeUserIdHandler(SocketEventData data)
		{
			if (ChangeUserId != null)
				ChangeUserId();
		}
		private void AddHandler(SocketEventData data)
		{
			if (OnAdd != null)
				OnAdd();
		}
		
		/// <summary>
		/// Each of the three association handlers builds a new FacebookEventData from the message,
		/// and only when its event has subscribers.
		/// </summary>
		private void AssociationSuccessHandler(SocketEventData data)
		{
			if (OnSuccessAssociation != null)
				OnSuccessAssociation(new Data.FacebookEventData(data));
		}
		
		private void AlreadyAssociatedHandler(SocketEventData data)
		{
			if (OnAlreadyAssociated != null)
				OnAlreadyAssociated(new Data.FacebookEventData(data));
		}
		
		private void OtherAssociatedHandler(SocketEventData data)
		{
			if (OnOtherAssociated != null)
				OnOtherAssociated(new Data.FacebookEventData(data));
		}
		
		private void HasFacebookIdHandler(SocketEventData data)
		{
			if (OnHasFacebookId != null)
				OnHasFacebookId();
		}
		
	}
}
