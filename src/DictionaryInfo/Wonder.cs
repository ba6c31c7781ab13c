/*
 * Wonder definition that reads an int id and five asset strings from a JSON node by casting each
 * node to string.
 */
using SimpleJson;

namespace DictionaryInfo
{
	public class Wonder
	{
		public Wonder( JSONNode data )
		{
			Id = data[ "_id" ].AsInt;
			Model = ( string ) data[ "model" ];
			Icon = ( string ) data[ "icon" ];
			EmailIcon = ( string ) data[ "emailIcon" ];
			EmailIconSmall = ( string ) data[ "emailIconSmall" ];
			WonderMapIcon = ( string ) data[ "wonderMapIcon" ];
		}

		public int Id { get; private set; }
		public string Model { get; private set; }
		public string Icon { get; private set; }
		public string EmailIcon { get; private set; }
		public string EmailIconSmall { get; private set; }
		public string WonderMapIcon { get; private set; }
	}
}
