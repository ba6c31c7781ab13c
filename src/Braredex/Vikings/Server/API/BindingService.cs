/*
 * External account services, numbered 0 to 3 in declaration order.
 */
namespace Braredex.Vikings.Server.API
{
    public enum BindingService
    {
        Facebook,
        GameCenter,
        PlayGames,
        GooglePlay
    }
}
