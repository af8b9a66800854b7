/*
 * Keeps a rolling three-day revenue record for a service. LogRotate shifts today into yesterday
 * and yesterday into the day before, then resets today.
 */
using Game.Session.Sim;
using Game.Session.Entities.Components;
using Game.Session.Entities.Config;
using Game.Systems.Values;
using Game.Util;
using System.Diagnostics.CodeAnalysis;

namespace Game.Session.Entities.Data
{
    public struct DailyRevenues 
    {
        public Money revs;
        public int customers;
        public int favoritedby;
        public int buzz;
        
        /// <summary>
        /// favoritedby is not reset, so it carries into the new day.
        /// </summary>
        static public void DailyReset(ref DailyRevenues data)
        {
            data.revs = (Money)0;
            data.customers = 0;
            data.buzz = 0;
        }
    }
    public class ServiceData
    {
        public DailyRevenues today;
        public DailyRevenues yesterday;
        public DailyRevenues daybefore;

        public void LogRotate()
        {
            // This must come first, or the old yesterday value is lost. The structs are copied by
            // value.
            daybefore = yesterday;
            yesterday = today;
            DailyRevenues.DailyReset(ref today);
        }
    }
}
