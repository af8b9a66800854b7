/*
 * Enums and small helper types used by entity configs: path kinds, peep animations, empty-space
 * kinds, a string tag list and the peep happiness threshold.
 */
using System.Collections.Generic;

namespace Game.Session.Entities.Config
{
    public enum PathModType { None, Stairs, Escalator, Elevator, Residential, ElevatorWide }

    public enum PeepAnim
    {
        PeepDefault, PeepStandL, PeepWalkF4, PeepWalkB4, PeepWalkR, PeepWalkL, PeepStairsF3, PeepStairsB3,
        PeepStairsR, PeepStairsL, PeepEscalatorR, PeepEscalatorL, PeepWalkF5, PeepEnterElevator,
    }

    public enum EmptySpaceType { Retail, Restaurant, Office, HotelRoom, Residential }

    public enum LobbyType { None }

    public class TagList : List<string> { }

    public class MoveOutConfig { }

    public class EvictionConfig { }

    public class ServiceRequestConfig { }

    public class UtilityValuePair { }

    public class CollectorConfig
    {
        public class Production { }
    }

    public static class PeepConstants
    {
        /// <summary>
        /// A peep whose current happiness is at or below this counts as upset, and AdaReport lists
        /// it.
        /// </summary>
        public const float HappinessBad = -0.3f;
    }
}
