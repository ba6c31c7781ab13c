using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using SimpleJson;

namespace Server
{
	/// <summary>
	/// The kingdom map: sectors and locations, watched sectors, the kingdoms list, the watchtower's
	/// location search and alliance city walls. A sector is given by its column and row in the
	/// kingdom ("sx", "sy", "kid"); the requested sectors and locations come back as the events
	/// below.
	/// </summary>
	public class KingdomPlugin : BasePlugin
	{
		public const string SECTOR_UPDATE = "sct.upd";
		public const string LOCATION_UPDATE = "loc.upd";
		public const string KINGDOM_LOCATIONS_UPDATE = "knl.upd";
		public const string WORLD_LOCATIONS_UPDATE = "wlt.upd";
		public const string KINGDOM_LIST = "knd.lst";
		public const string ALLIANCE_CITY_WALL_SECTOR_UPDATE = "acw.sct";
		public const string ALLIANCE_CITY_WALL_LOCATIONS_UPDATE = "acw.lcn";

		/// <summary>
		/// The sector request; the kingdom map's loading bar follows its wait.
		/// </summary>
		public const string REQUEST_SECTORS = "act.kns";
		public const string ADD_WATCH = "act.knw";
		public const string REQUEST_LOCATIONS = "act.knl";
		public const string REQUEST_WORLD_LOCATIONS_BY_TYPES = "act.wlt";
		public const string REQUEST_KINGDOMS = "act.knd";

		public KingdomPlugin(ServerController server)
		{
			server.AddServerEventListener(SECTOR_UPDATE, SectorUpdateHandler);
			server.AddServerEventListener(LOCATION_UPDATE, LocationUpdateHandler);
			server.AddServerEventListener(KINGDOM_LOCATIONS_UPDATE, KingdomLocationsUpdateHandler);
			server.AddServerEventListener(WORLD_LOCATIONS_UPDATE, WorldLocationsUpdateHandler);
			server.AddServerEventListener(KINGDOM_LIST, KingdomListHandler);
			server.AddServerEventListener(ALLIANCE_CITY_WALL_SECTOR_UPDATE, AllianceCityWallSectorUpdateHandler);
			server.AddServerEventListener(ALLIANCE_CITY_WALL_LOCATIONS_UPDATE, AllianceCityWallLocationsUpdateHandler);
		}

		public event ParameterHandler<WorldSectorData> SectorUpdateEvent;

		public event ParameterHandler<LocationData> LocationUpdateEvent;

		public event ParameterHandler<KingdomsLocationData> KingdomLocationsUpdateEvent;

		/// <summary>
		/// The watchtower search result.
		/// </summary>
		public event ParameterHandler<WorldSectorData> WorldLocationsUpdateEvent;

		public event ParameterHandler<KingdomListData> KingdomListEvent;

		public event ParameterHandler<AllianceCityWallSectorData> AllianceCityWallSectorUpdateEvent;

		public event ParameterHandler<AllianceCityWallLocationsData> AllianceCityWallLocationsUpdateEvent;

		public void RequestSectors(List<Point> sectors)
		{
			SendAndWait(RequestBuilder.Build(REQUEST_SECTORS).AddParam("scs", GetSectorsArray(sectors)));
		}

		/// <summary>
		/// Replaces the watched sectors, whose changes the server then sends; an empty list stops
		/// all watches.
		/// </summary>
		public void AddWatch(List<Point> sectors)
		{
			SendAndWait(RequestBuilder.Build(ADD_WATCH).AddParam("scs", GetSectorsArray(sectors)));
		}

		/// <summary>
		/// Asks for the locations from x1, y1 up to x2, y2 (exclusive) of a kingdom.
		/// </summary>
		public void RequestLocations(int kingdomId, int x1, int x2, int y1, int y2)
		{
			SendAndWait(RequestBuilder.Build(REQUEST_LOCATIONS)
				.AddParam("kid", kingdomId)
				.AddParam("x1", x1)
				.AddParam("x2", x2)
				.AddParam("y1", y1)
				.AddParam("y2", y2));
		}

		/// <summary>
		/// Searches the locations of these types and levels around the city.
		/// </summary>
		public void RequestWorldLocationsByTypes(int cityId, int minLevel, int maxLevel, List<LocationType> types)
		{
			var typesArray = new JSONArray();
			for (int i = 0; i < types.Count; i++)
			{
				typesArray.Add((int)types[i]);
			}
			SendAndWait(RequestBuilder.Build(REQUEST_WORLD_LOCATIONS_BY_TYPES)
				.AddParam("cid", cityId)
				.AddParam("lmn", minLevel)
				.AddParam("lmx", maxLevel)
				.AddParam("lts", typesArray));
		}

		public void RequestKingdoms()
		{
			SendAndWait(RequestBuilder.Build(REQUEST_KINGDOMS));
		}

		private JSONArray GetSectorsArray(List<Point> sectors)
		{
			var result = new JSONArray();
			for (int i = 0; i < sectors.Count; i++)
			{
				var sector = new JSONClass();
				sector["sx"] = sectors[i].X;
				sector["sy"] = sectors[i].Y;
				sector["kid"] = sectors[i].Z;
				result.Add(sector);
			}
			return result;
		}

		private void SectorUpdateHandler(SocketEventData data)
		{
			if (SectorUpdateEvent != null)
			{
				SectorUpdateEvent(new WorldSectorData(data));
			}
		}

		private void LocationUpdateHandler(SocketEventData data)
		{
			if (LocationUpdateEvent != null)
			{
				LocationUpdateEvent(new LocationData(data.Data, data.ReceiveTime));
			}
		}

		private void KingdomLocationsUpdateHandler(SocketEventData data)
		{
			if (KingdomLocationsUpdateEvent != null)
			{
				KingdomLocationsUpdateEvent(new KingdomsLocationData(data));
			}
		}

		private void WorldLocationsUpdateHandler(SocketEventData data)
		{
			if (WorldLocationsUpdateEvent != null)
			{
				WorldLocationsUpdateEvent(new WorldSectorData(data));
			}
		}

		private void KingdomListHandler(SocketEventData data)
		{
			if (KingdomListEvent != null)
			{
				KingdomListEvent(new KingdomListData(data.Data));
			}
		}

		private void AllianceCityWallSectorUpdateHandler(SocketEventData data)
		{
			if (AllianceCityWallSectorUpdateEvent != null)
			{
				AllianceCityWallSectorUpdateEvent(new AllianceCityWallSectorData(data));
			}
		}

		private void AllianceCityWallLocationsUpdateHandler(SocketEventData data)
		{
			if (AllianceCityWallLocationsUpdateEvent != null)
			{
				AllianceCityWallLocationsUpdateEvent(new AllianceCityWallLocationsData(data));
			}
		}
	}
}
