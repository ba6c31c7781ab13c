namespace Social
{
	using System;
	using System.Collections.Generic;
	using Braredex.Vikings.Server.API;

	/// <summary>
	/// One outside sign-in service a game account can be linked to or restored from. SocialManager
	/// logs the player out of it, logs in again, asks for the account's data and sends Data to the
	/// server with the service's link or restore command.
	/// </summary>
	public abstract class Social
	{
		public static T Create<T>() where T : Social, new()
		{
			return new T();
		}

		/// <summary>
		/// The service as the server knows it.
		/// </summary>
		public abstract BindingService Service { get; }

		/// <summary>
		/// Shown name of the service.
		/// </summary>
		public abstract string Name { get; }

		/// <summary>
		/// Resources path of the service's icon.
		/// </summary>
		public abstract string ImagePath { get; }

		/// <summary>
		/// Picture of the signed-in account; null when the service gives none.
		/// </summary>
		public virtual string AvatarUrl
		{
			get { return null; }
		}

		/// <summary>
		/// Whether the game account is linked to the service, as the server last reported it.
		/// </summary>
		public abstract bool IsLinked { get; }

		/// <summary>
		/// Whether the player is signed in to the service now.
		/// </summary>
		public abstract bool IsAuthenticated { get; }

		/// <summary>
		/// The request parameters RequestData gathered for the link or restore command.
		/// </summary>
		public Dictionary<string, string> Data { get; protected set; }

		/// <summary>
		/// Signs in; the callback gets whether the player is signed in afterwards.
		/// </summary>
		public abstract void Login(Action<bool> callback);

		public abstract void Logout();

		/// <summary>
		/// Fills Data from the signed-in account; the callback gets false when there is none.
		/// </summary>
		public abstract void RequestData(Action<bool> callback);
	}
}
