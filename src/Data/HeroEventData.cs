using Server;

namespace Data
{
    /// <summary>
    /// The hero of a city that changed: "cid" the city, "her" the hero.
    /// </summary>
    public class HeroEventData
    {
        public HeroEventData(SocketEventData data)
        {
            CityId = data.GetInt("cid");
            Hero = new HeroData(data.Data["her"]);
        }

        public int CityId { get; private set; }

        public HeroData Hero { get; private set; }
    }
}
