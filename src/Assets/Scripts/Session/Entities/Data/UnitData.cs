/*
 * Holds unit state. UnitInstanceData keeps a unit's template name and its escaped display name,
 * which is randomized through UnitConfig. ServiceRequestData records are shared through a static
 * object pool and refilled with Set. UnitData tracks rent, grime, satisfaction through a
 * PController, and per-reason satisfaction slots.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Game.Session.Entities.Components;
using Game.Session.Entities.Config;
using Game.Session.Sim;
using Game.Services;
using System;
using MideTra.Math;
using Game.Systems.Values;
using MideTra.Utils;
using UnityEngine;
using Game.Session.Board;
using Game.Session;
using Game.Util;

namespace Game.Session.Entities.Data
{
    public class UnitInstanceData
    {
        public string name; // potentially localized customized name, or normal localized name with one-or-zero users making unique names
        public string template; // this is not addressable anymore, it might be if we had structured cityblock sqldb
        
        public override string ToString() =>  "UNIT: " + name + " / " + template;

        /// <summary>
        /// Looks up the template by name in the entity manager on every call.
        /// </summary>
        public EntityTemplate FindTemplate() => Game.ctx.entityman.FindTemplate(template);

        /// <summary>
        /// Double quotes become two single quotes. A null name throws.
        /// </summary>
        public void SetNameEscaped(string newname) => name = newname.Replace("\"", "''");

        /// <summary>
        /// Uses the config's locpattern when set, otherwise its locname, then escapes the result.
        /// </summary>
        public void ForceRandomizeName(UnitConfig config, IRandom rng) => SetNameEscaped(config.GetRandomizedOrStandardLocName(rng));

        static public UnitInstanceData MakeDebug(string name, string template)
        {
            var result = new UnitInstanceData { name = name, template = template };
            return result;
        }

        /// <summary>
        /// Stores the template name and fills the name from template.unit using rng.
        /// </summary>
        static public UnitInstanceData Make(EntityTemplate template, IRandom rng)
        {
            var result = new UnitInstanceData();
            result.template = template.template;

            result.ForceRandomizeName(template.unit, rng);

            return result;
        }
    }

    [SuppressMessage("ReSharper", "CompareOfFloatsByEqualityOperator")]
    public class ServiceRequestData : IObjectPoolElement
    {
        public static readonly ObjectPool<ServiceRequestData> pool;
       
        #region -- CACHED --
        public SupportTaskType type;
        public float lastcheck;
        public float start;
        public float timeout;
        public float killtime;
        public float failurepenalty;
        #endregion

        static ServiceRequestData()
        {
            // The static constructor creates and initializes the pool once, on first use of the
            // type.
            pool = new ObjectPool<ServiceRequestData>();
            pool.Initialize();
        }
        
        /// <summary>
        /// Returns every field to its zero state, with type set to None.
        /// </summary>
        public void Reset()
        {
            type = SupportTaskType.None;
            lastcheck = 0;
            start = 0;
            timeout = 0;
            killtime = 0;
            failurepenalty = 0;
        }

        public void Set(SupportTaskType type, float start, float timeout, float killtime, float failurepenalty)
        {
            this.type = type;
            this.start = start;
            // lastcheck starts equal to start.
            this.lastcheck = start;
            this.timeout = timeout;
            this.killtime = killtime;
            this.failurepenalty = failurepenalty;
        }
    }

    public class UnitData
    {
        public UnitInstanceData instance;
        public float moveintimestamp;
        public Money rent;
        public float grime;
        public float rentmod = 1;
        /// <summary>
        /// Satisfaction ranges from -1 to 1, with gain 0.5 and at most 0.3 change per Update.
        /// </summary>
        public PController satvalue = new PController(-1, 1, 0.5F, 0.3f);
        public List<float> satreasons = new List<float>();
        public List<ServiceRequestData> servicereqs = new List<ServiceRequestData>();
        public List<UtilityValuePair> utilities = new List<UtilityValuePair>();
        public List<TrashTransferResult> trashdelivery = new List<TrashTransferResult>();

        /// <summary>
        /// Ensures there are at least 32 slots. A shorter list is replaced with a new zero-filled
        /// one, so holders of the old list keep the old list. In a longer list, only the first 32
        /// entries are zeroed.
        /// </summary>
        public void ClearSatReasons()
        {
            const int SATREASONS = 32;
            if (satreasons.Count < SATREASONS)
            {
                satreasons = ListUtil.MakeFilled<float>(SATREASONS, 0);
            }

            for (int i = 0; i < SATREASONS; i++)
            {
                satreasons[i] = 0;
            }
        }

        /// <summary>
        /// Gives fractional days since move-in. Example: 1.5 days of sim seconds gives 1.5.
        /// </summary>
        public float GetUnitAgeInDays() => (Game.ctx.clock.elapsedSimSeconds - moveintimestamp) / GameClock.SIM_SECONDS_PER_CALENDAR_DAY;
        /// <summary>
        /// Compares against UnitConfig.GRIME_REPAIR_THRESHOLD (0.3), inclusive.
        /// </summary>
        public bool isGrimeEnoughToRenovate => grime >= UnitConfig.GRIME_REPAIR_THRESHOLD;
    }
}
