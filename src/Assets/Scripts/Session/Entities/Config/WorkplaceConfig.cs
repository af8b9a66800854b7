/*
 * DailyInterval is a span of hours on a 24-hour clock that may wrap past midnight. Its helpers
 * shift it, measure it and interpolate within it. WorkplaceConfig gives a workplace's worker
 * templates, its work hours and its head count. The head count is a fixed base plus the floored
 * value of a game-state modifier.
 */
using System;
using System.Collections.Generic;
using Game.Systems.Values;
using Game.Session.Entities.Components;
using System.Diagnostics.CodeAnalysis;
using Game.Util;
using MideTra.Math;

namespace Game.Session.Entities.Config
{
    public struct DailyInterval 
    {
        public float from;
        public float to;
        [SuppressMessage("ReSharper", "CompareOfFloatsByEqualityOperator")]
        public bool initialized => !(this.from == new DailyInterval().from && this.to == new DailyInterval().to);
        /// <summary>
        /// Example: from 22 to 6 wraps, while from 6 to 22 does not.
        /// </summary>
        public bool crossesMidnight => from > to;
        /// <summary>
        /// C#'s % keeps the sign of the dividend. A negative delta can give negative hours: from 1
        /// with a delta of -3 gives -2.
        /// </summary>
        public DailyInterval Add(float delta) => new DailyInterval() { from = (from + delta) % 24f, to = (to + delta) % 24f };
        public DailyInterval Add(float startdelta, float enddelta) => new DailyInterval() { from = (from + startdelta) % 24f, to = (to + enddelta) % 24f };
        /// <summary>
        /// Shifts both ends by the same random amount within ±delta and does not wrap them. The
        /// length stays the same, but the ends can leave the 0 to 24 range.
        /// </summary>
        public DailyInterval CloneWithWobble(IRandom rng, float delta)
        {
            var newdelta = rng.Generate(-delta, delta);
            return new DailyInterval { from = from + newdelta, to = to + newdelta };
        }
        public bool InsideInterval(float time) => MathUtil.InsideDailyInterval(time, from, to);
        public static DailyInterval FromStartAndDuration(float start, float duration) => new DailyInterval { from = start % 24f, to = (start + duration) % 24f };
        /// <summary>
        /// A wrapped interval gets 24 added to its end. Example: 22 to 6 gives 30 - 22 = 8. Equal
        /// ends give 0.
        /// </summary>
        public float Duration()
        {
            float f = from, t = to >= from ? to : (to + 24f);
            return t - f;
        }
        /// <summary>
        /// p is the fraction along the interval, measured from from. The result is wrapped by 24.
        /// Example: 22 to 6 at p = 0.5 interpolates to 26, which wraps to 2.
        /// </summary>
        public float InterpolateTime(float p)
        {
            float c = MathUtil.Interpolate(p, from, from+Duration());
            return MathUtil.Modulus(c, 24f);
        }
    }

    public class WorkplaceConfig : BaseConfig
    {
        public uint workers;
        public GameStateModifierConfig extraworkers;
        public List<string> workertemplates;
        public DailyInterval workhours;
        public bool autodespawn = true;

        public override Type GetComponentType() => typeof(WorkplaceComponent);

        public uint GetWorkerCount()
        {
            uint count = workers;

            if (extraworkers != null)
            {
                // Extras are floored before being added. Example: 3 workers with an evaluated 1.7
                // gives 4.
                var extras = (uint) Math.Floor(extraworkers.Evaluate());
                count += extras;
            }

            return count;
        }
    }
}
