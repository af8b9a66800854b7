/*
 * Holds a peep's state. Its links to work, home, visit and hotel are ids where 0 means none. Each
 * new thought goes into a fixed-size log. A thought with nonzero valence can also move the
 * happiness PController. PeepFavorites maps task names to ids. PeepMemory keeps expiring true or
 * false propositions sorted so that expiry works from the list's end. GetLastThought sorts a copy
 * of the log with PeepLogEntry.CompareTo to choose which thought to show.
 */
using System;
using System.Collections.Generic;
using Game.Session.Sim;
using Game.Services;
using MideTra.Math;
using System.Diagnostics;
using System.Linq;
using MideTra.Util;
using Game.Session.Entities.Components;

namespace Game.Session.Entities.Data
{
    /// <summary>
    /// Thoughts are equal by ==, and each thought is hashed with its own GetHashCode.
    /// </summary>
    public class PeepThoughtEqualityComparer : IEqualityComparer<PeepThought>
    {
        public bool Equals(PeepThought x, PeepThought y) => x == y;
        
        public int GetHashCode(PeepThought obj) => obj.GetHashCode();
    }

    public struct PeepLogEntry : IComparable<PeepLogEntry>
    {
        public PeepThought thought;
        public float valence;
        public float timestamp;

        /// <summary>
        /// Entries with the same valence sign sort newest first. Otherwise zero valence sorts after
        /// everything, and negative sorts before positive. The full order is: negatives newest
        /// first, then positives newest first, then neutral thoughts.
        /// </summary>
        public int CompareTo(PeepLogEntry other)
        {
            if (Math.Sign(valence) == Math.Sign(other.valence))
            {
                return other.timestamp.CompareTo(timestamp);
            }
            else
            {
                if (Math.Sign(valence) == 0)
                {
                    return 1;
                }
                else if (Math.Sign(other.valence) == 0)
                {
                    return -1;
                }
                else
                {
                    return Math.Sign(valence);
                }
            }
        }
    }

    /// <summary>
    /// A clamped proportional controller. Each Update moves current toward goal by (goal - current)
    /// × gain. The step is limited to ±maxvelocity, and current is clamped to [min, max].
    /// </summary>
    public class PController
    {
        public float goal;
        public float current;
        public float previous;
        public float gain;
        public float maxvelocity;
        public float min;
        public float max;
        /// <summary>
        /// The change made by the most recent Update. It is 0 after SetGoalAndCurrent.
        /// </summary>
        public float velocity => current - previous;

        public PController()
        {
            this.goal = this.current = this.previous = 0;
            this.maxvelocity = float.MaxValue;
            this.gain = 1;
            this.min = 0;
            this.max = 1;
        }

        public PController(float min, float max, float gain, float maxvelocity) : this()
        {
            this.min = min;
            this.max = max;
            this.gain = gain;
            this.maxvelocity = maxvelocity;
        }

        public void SetGoalAndCurrent(float newgoal)
        {
            SetGoal(newgoal);
            // Snaps to the clamped goal with no ramp. Setting previous as well zeroes velocity.
            previous = current = goal;
        }

        /// <summary>
        /// Clamps to the range. Example: with min -1 and max 1, a goal of 1.4 becomes 1.
        /// </summary>
        public void SetGoal(float newgoal)
        {
            goal = newgoal > max ? max : newgoal < min ? min : newgoal;
        }

        /// <summary>
        /// Example with gain 0.5 and maxvelocity 0.5: current 0 and goal 1 give current 0.5, then
        /// 0.75, then 0.875.
        /// </summary>
        public void Update()
        {
            var delta = (goal - current) * gain;
            delta = delta > maxvelocity ? maxvelocity : delta < -maxvelocity ? -maxvelocity : delta;
            previous = current;
            current = current + delta;
            current = current > max ? max : current < min ? min : current;
        }
    }

    [DebuggerDisplay("PeepFavs: {ToDebugString()}")]
    public class PeepFavorites
    {
        /// <summary>
        /// A value of 0 is never stored. Setting 0 removes the key.
        /// </summary>
        public Dictionary<string, int> ids = new Dictionary<string, int>(); // task ids, nonexistent if 0

        public int Get(string task)
        {
            int val;
            if (ids.TryGetValue(task, out val))
            {
                return val;
            }
            return 0;
        }

        /// <summary>
        /// Returns false only when asked to remove a task that is absent. Any nonzero id is stored
        /// and returns true, even if the id is unchanged.
        /// </summary>
        public bool Set(string task, int newid)
        {
            var exists = ids.ContainsKey(task);

            if (newid == 0)
            {
                if (exists)
                {
                    ids.Remove(task);
                    return true;
                }
                return false;
            }

            ids[task] = newid;
            return true;
        }

        public void Remove(string task) => Set(task, 0);

        public void RemoveAll(List<string> tasks)
        {
            for (int i = 0, count = tasks.Count; i < count; i++)
                Set(tasks[i], 0);
        }

        /// <summary>
        /// Appends to result without clearing it.
        /// </summary>
        public void CopyTasksInto(List<string> result) => result.AddRange(ids.Keys);

        /// <summary>
        /// Appends every task whose stored id equals id. An id of 0 matches nothing, because zero
        /// is never stored.
        /// </summary>
        public void CopyTasksWithId(List<string> result, int id)
        {
            foreach (var f in ids)
                if (f.Value == id)
                    result.Add(f.Key);
        }
        
        internal string ToDebugString() => string.Join(" ", (from item in ids select string.Empty + item.Key + "=" + item.Value).ToArray());

    }

    /// <summary>
    /// data stays sorted by expiration, latest first. The entry that expires soonest is therefore
    /// always last.
    /// </summary>
    public class PeepMemory
    {
        public List<PeepMemoryEntry> data = new List<PeepMemoryEntry>();

        /// <summary>
        /// The whole list is re-sorted on each add to keep the latest-first order that ExpireMemory
        /// relies on.
        /// </summary>
        public void AddMemory(float expiration, string proposition, bool value)
        {
            data.Add(new PeepMemoryEntry { exp = expiration, prop = proposition, value = value });
            data.Sort(Comparer);
        }

        /// <summary>
        /// Only entries with a matching proposition and matching value count. A matching
        /// proposition with the other value does not end the search.
        /// </summary>
        public bool HasMemory(string proposition, bool value)
        {
            for (int i = 0, count = data.Count; i < count; i++)
            {
                if (data[i].prop == proposition)
                {
                    if (data[i].value == value)
                    {
                        return true;
                    }
                    // else fallthrough continue; could be very redundant props, ignoring that
                }
            }

            return false;
        }

        /// <summary>
        /// Removes entries from the end while now is at or past their expiration. The callback runs
        /// on each entry before it is removed. The loop stops at the first entry still in the
        /// future.
        /// </summary>
        public void ExpireMemory(float now, Action<PeepMemoryEntry> expirecallback = null)
        {
            while (data.Count > 0)
            {
                var index = data.Count - 1;
                var expire = data[index].exp;
                if (now < expire)
                    break;

                expirecallback?.Invoke(data[index]);

                data.RemoveAt(index);
            }
        }

        /// <summary>
        /// Sorts later expirations first. Example: entries expiring at 5 and 10 end up ordered 10,
        /// 5.
        /// </summary>
        static public int Comparer(PeepMemoryEntry a, PeepMemoryEntry b)
        {
            return a.exp < b.exp ? 1 : a.exp > b.exp ? -1 : 0;
        }
    }

    public class PeepData
    {
        public struct EventState
        {
            /// <summary>
            /// 0 if not attending, or 1+ for specific event; existentialism/lifecycle is up to event system spawner
            /// </summary>
            public int eventid;

            /// <summary>
            /// false if not standing-in-place at venue; true if standing-in-place at venue
            /// </summary>
            public bool atevent;

            public bool isAttending => eventid != 0;
        }

        public const int LOGSIZE = 5; // up to N entries of thought-log

        public string name; // customer name

        public int age; // app lifecycle-driven (if name is customized)
        public Gender gender; // app lifecycle-driven
        public int workid; // app lifecycle-driven
        public int homeid; // app lifecycle-driven
        public int visitid; // app lifecycle-driven
        public int workstation = -1; // app lifecycle-driven; actual instance of workstation being worked at (as in kitchen nuts/bolts loc)

        /// <summary>
        /// eventid 0 means not attending; see isAttending.
        /// </summary>
        public EventState eventstate = new EventState(); // app lifecycle-driven

        public PeepFavorites faves = new PeepFavorites();
        public PeepMemory memory = new PeepMemory();

        public int spawnerid; // fields for forcing domestic peep generation
        public int hotelguestrate;  // the number of daily installments
        public int hotellastpaiddate; // the sim day the last installment was paid
        public int hotelroomid;
        public string hotelguestid;

        public float lastdec; // field set to top-of-minute in sim time, used to spread depreciation responses out over multiple frames, consistent updates across replays
        public byte[] palette = new byte[4]; // paletted sprite

        /// <summary>
        /// Happiness ranges from -1 to 1, with gain 0.5 and at most 0.5 change per Update.
        /// </summary>
        public PController happiness = new PController(-1,1,0.5f,0.5f);
        /// <summary>
        /// Holds oldest first and is capped at LOGSIZE by AddThought.
        /// </summary>
        public List<PeepLogEntry> log = new List<PeepLogEntry>(LOGSIZE);

        /// <summary>
        /// GetLastThought reinitializes it with the peep's id before each localization call.
        /// </summary>
        static IRandom _randommock = new NonRandomMock(); // for Loc.Get(peep.thought...)

        /// <summary>
        /// A draw below 0.5 gives M and anything else gives F. This method never returns U.
        /// </summary>
        static public Gender MakeRandomGender(IRandom rng)
        {
            var rnd = rng.GenerateFloat();
            return (rnd < 0.5) ? Gender.M : Gender.F;
        }

        public bool HasWorkHere => workid != 0;
        public bool HasHomeHere => homeid != 0;
        public bool HasWorkstationAssigned => workstation >= 0;
        /// <summary>
        /// A nonzero daily installment count marks the primary guest of a hotel room.
        /// </summary>
        public bool IsPrimaryHotelRoomGuest => hotelguestrate != 0;

        /// <summary>
        /// Example: the name Al "Ace" B becomes Al ''Ace'' B. A null name throws.
        /// </summary>
        public void SetNameEscaped(string newname) => name = newname.Replace("\"", "''");

        public bool HasThought(PeepThought thought)
        {
            for (int i = 0, count = log.Count; i < count; i++)
            {
                if (log[i].thought == thought)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// When the log is full, it drops the oldest entry, then appends the new one with the
        /// current sim time.
        /// </summary>
        public void AddThought(PeepThought thought, float valence)
        {
            if (log.Count >= LOGSIZE)
            {
                log.RemoveAt(0);
            }
            log.Add(new PeepLogEntry {thought=thought, valence=valence, timestamp = Game.ctx.clock.elapsedSimSeconds});

            if (valence != 0)
            {
                float happinessnext = happiness.goal + valence;
                // The goal moves only if the result keeps the valence's sign. Example: goal 0.3
                // with valence -0.5 gives -0.2, which applies. Goal 0.3 with valence -0.3 gives 0,
                // which is ignored. Goal -0.2 with valence 0.1 gives -0.1, which is ignored.
                if ((happinessnext < 0 && happinessnext < happiness.goal) || (happinessnext > 0 && happinessnext > happiness.goal))
                {
                    // Moves both goal and current at once, clamped to [-1, 1]. Happiness changes
                    // immediately, not through Update.
                    happiness.SetGoalAndCurrent(happiness.goal + valence);
                }
            }
        }

        public static string GetLastThought(Entity peep)
        {
            _randommock.Init((uint)peep.id);

            // After sorting, index 0 holds the newest negative thought if there is one. Otherwise
            // it is the newest positive thought, and otherwise the newest neutral one.
            var log = new List<PeepLogEntry>(peep.data.peep.log); // sorted apart, so the log stays oldest first
            log.Sort();

            if (log.Count > 0)
            {
                return Loc.PeepThought(log[0].thought, _randommock);
            }
            else
            {
                return Loc.Get("peep.thought.noop", _randommock);
            }
        }
    }
}
