/*
 * Stores the player's message for a marquee entity.
 */
namespace Game.Session.Entities.Data
{
    public class MarqueeData
    {
        public string playermessage;
    }
}
