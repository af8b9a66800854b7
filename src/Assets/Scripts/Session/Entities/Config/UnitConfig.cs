/*
 * Defines unit configuration and pricing rules. Build cost and rent come from location-based smart
 * values evaluated at a grid position. Rent above a floor gets a small, repeatable wobble seeded
 * by the unit's name. Relocation cost is the build cost at the entity's current grid position,
 * scaled by a multiplier, plus a favors token cost. CanBuy checks the player's cash, the player's
 * tokens and the requirements together. Localized names come from locname, loccat or a random
 * locpattern.
 */
using System.Collections.Generic;
using Game.Systems.Values;
using System;
using MideTra.Math;
using Game.Session.Entities.Components;
using Game.Session.Sim;
using Game.Systems.Requirements;
using Game.Services;
using Game.Session.Board;
using Game.Util;
using Game.Session.Entities.Data;

namespace Game.Session.Entities.Config
{
    public struct VisitorRequestConfig
    {
        public string template;
        public float probability;
        public DailyInterval time;
        public GameStateModifierConfig hourlycountmod;
        public int hourlycount;

        /// <summary>
        /// A non-null hourlycountmod overrides the fixed hourlycount. Its value is rounded with
        /// Math.Round, where halves go to even, so 2.5 gives 2 and 3.5 gives 4.
        /// </summary>
        public int GetHourlyCount() => 
            hourlycountmod != null ? (int)Math.Round(hourlycountmod.Evaluate()) : hourlycount;
    }
    
    public class RelocationConfig
    {
        public bool singletondisable = false;
        public SmartValueConfig buildcostmultiplier = new SmartValueConfig();
        public SmartValueConfig favorscost = new SmartValueConfig();
        public GameStateRequirements reqs = new GameStateRequirements();

        /// <summary>
        /// Reads the relocation config through the entity, not through this instance. The cost is
        /// the build cost at the entity's grid position times the multiplier, truncated by the int
        /// cast. Example: 1000 × 0.25 gives 250, and 999 × 0.5 gives 499.
        /// </summary>
        public Money GetCashCost(Entity e) 
        {
            Money initcost = UnitConfig.GetBuildCost(e.data.placement.gridpos, e.config);
            float percentage = e.config.unit.relocation.buildcostmultiplier.EvaluateGameStateOnly();
            Money cashcost = (Money)((int)initcost * percentage);
            return cashcost;
        }
        public int GetFavorsCost(Entity e) => (int)e.config.unit.relocation.favorscost.EvaluateGameStateOnly();
        /// <summary>
        /// Returns false if the entity, its unit config or its relocation config is null. Otherwise
        /// cash, favors and the per-entity requirements must all pass. All three checks are
        /// evaluated before the result is combined.
        /// </summary>
        public static bool CanBuy(Entity e) 
        {
            if (e == null || e.config.unit == null || e.config.unit.relocation == null)
                return false;
            RelocationConfig config = e.config.unit.relocation;
            Money cashcost = config.GetCashCost(e);
            int favorscost = config.GetFavorsCost(e);
            var sim = Game.ctx.sim;
            bool cash = sim.player.CanSpend(cashcost);
            bool favors = sim.player.CanSpendTokens(TokenType.Favors, favorscost);
            bool reqsPass = config.reqs.AllSatisfied(e);
            return cash && favors && reqsPass;
        }

        /// <summary>
        /// Also requires the global relocation requirements from the economy settings. These are
        /// checked without an entity.
        /// </summary>
        public static bool CanBuyAndReqsPass(Entity e) =>
            CanBuy(e) && Game.serv.globals.settings.economy.relocation.reqs.AllSatisfied(null);
    }
    
    public class UnitConfig : BaseConfig
    {
        /// <summary>
        /// Compared against UnitData.grime. Grime at or above this value makes
        /// UnitData.isGrimeEnoughToRenovate true.
        /// </summary>
        static readonly public float GRIME_REPAIR_THRESHOLD = 0.3f;
        public LobbyType lobbytype;

        public string locpattern;
        public string locname;
        public string loccat;
        public string locdesc;
        public TagList tags;
        public bool resetnameonadd;
        public SmartValueLocationBasedConfig buildcost = new SmartValueLocationBasedConfig();
        public MoveOutConfig moveout;
        public EvictionConfig evict;
        public SmartValueLocationBasedConfig pays = new SmartValueLocationBasedConfig();
        public RelocationConfig relocation;
        public TagList favrestaurants;
        public List<ServiceRequestConfig> needservices;
        public List<UtilityValuePair> needutilities;
        public List<VisitorRequestConfig> visitors;
        public float trashhour;
        public List<CollectorConfig.Production> trashproduced;
        public bool grimeenabled;
        public float dailyagewear;
        public float dailytrafficwear;
        public SmartValueConfig opx = new SmartValueConfig();
        public SmartValueConfig satisfaction = new SmartValueConfig();
        public override Type GetComponentType() => typeof(UnitComponent);
        /// <summary>
        /// One generator is shared by all calls. WobbleRentRate reseeds it every time, so its
        /// output depends only on the name passed in.
        /// </summary>
        private static TinyMT s_rng = new TinyMT();

        /// <summary>
        /// A unit with no locname counts as abstract, even if it has a loccat or a locpattern.
        /// </summary>
        public bool IsAbstract => locname == null;
        public bool IsRelocationPossible => relocation != null;

        public static Money GetRentMarketRate(Board.GridPos pos, UnitInstanceData unitdata)
        {
            var template = unitdata.FindTemplate();
            return GetRentMarketRate(pos, template, unitdata.name);
        }
        
        public static Money GetRentMarketRate(Board.GridPos pos, EntityTemplate template, string unitname)
        {
            float baserate = template.unit.pays.Evaluate(pos, template);

            // Only base rates of 50 or more, on templates without a residence section, are
            // wobbled. Anything else is the base rate cast to Money.
            var canvary = baserate >= 50 && template.residence == null;
            return canvary ? WobbleRentRate(baserate, unitname) : (Money)baserate;
        }

        /// <summary>
        /// The draw rnd lies between -1 and 1, seeded from the name's hash (0 for a null name). An
        /// absolute value above 0.9 gives 2 steps, above 0.5 gives 1 step, otherwise 0 steps, with
        /// the sign of rnd. A step is 10 above a base of 200, otherwise 5. Example: base 300 with
        /// rnd -0.95 gives 280; base 100 with rnd 0.6 gives 105.
        /// </summary>
        private static Money WobbleRentRate(float baserate, string unitname)
        {
            s_rng.Init((uint)(unitname?.GetHashCode() ?? 0));
            var rnd = s_rng.Generate(-1f, 1f);
            var size = Math.Abs(rnd);
            var mul = (size > 0.9f) ? 2 : (size > 0.5f) ? 1 : 0;
            if (rnd < 0) mul = -mul;
            var delta = baserate + mul * ((baserate > 200) ? 10 : 5);
            return (Money)delta;
        }


        public static Money GetBuildCost(Board.GridPos pos, EntityTemplate template)
        {
            return (Money)template.unit.buildcost.Evaluate(pos, template);
        }

        /// <summary>
        /// Prefers locname over loccat. If neither is set, it logs a warning and returns "???".
        /// </summary>
        public string GetLocalizedNameOrCategory()
        {
            if (locname != null)
            {
                return Loc.Get(locname);
            }
            if (loccat != null)
            {
                return Loc.Get(loccat);
            }
            Logger.Warning("Unit has neither loccat nor locname, it needs at least one: " + locdesc);
            return "???";
        }
        
        /// <summary>
        /// The mirror of GetLocalizedNameOrCategory: it prefers loccat over locname, with the same
        /// "???" fallback.
        /// </summary>
        public string GetLocalizedCategoryOrName()
        {
            if (loccat != null)
            {
                return Loc.Get(loccat);
            }
            if (locname != null)
            {
                return Loc.Get(locname);
            }
            Logger.Warning("Unit has neither loccat nor locname, it needs at least one: " + locdesc);
            return "???";
        }

        /// <summary>
        /// When locpattern is set it wins, and a name is generated from it with rng. Having both
        /// fields set only logs a warning.
        /// </summary>
        public string GetRandomizedOrStandardLocName(IRandom rng)
        {
            if (locpattern != null && locname != null)
            {
                Logger.Warning("Unit config should not have both a locname and a locpattern: " + locname);
            }
            return locpattern != null ? Game.serv.loc.GetPattern(locpattern, rng) : Loc.Get(locname);
        }
    }
}
