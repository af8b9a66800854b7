/*
 * Lists a residence's residents and its spawn countdown. A resident whose id is 0 has not spawned
 * yet. FindIndexOfNextResidentToSpawn returns the first such resident while tospawn is positive.
 * Adult counts include only residents that have spawned.
 */
using System.Collections.Generic;
using Game.Session.Sim;
using MideTra.Math;
using Game.Services;
using Game.Session.Entities.Data;
using Game.Session;
using Game.Session.Entities.Config;
using Game.Systems.Values;
using Game.Util;

namespace Game.Session.Entities.Data
{
    public class ResidentData
    {
        public string tmpl; // template
        public int id; // null id means it should be spawned
        /// <summary>
        /// The default is U, unlike PeepData.MakeRandomGender, which only picks M or F.
        /// </summary>
        public Gender gender = Gender.U;
        public bool adult = true;
    }

    public class ResidentSetData
    {
        public string archetype;
        public int tospawn; // counter, how many residents left to spawn; we need it because when loading saved game all residents would spawn at onetime
        public List<ResidentData> peeps;

        public bool ShouldSpawnResidentPeep => tospawn > 0;
        
        /// <summary>
        /// Returns -1 if the counter is at or below 0, or if every resident already has an id.
        /// </summary>
        public int FindIndexOfNextResidentToSpawn()
        {
            if (tospawn <= 0) return -1;

            for (int i = 0, count = peeps.Count; i < count; i++)
            {
                var resident = peeps[i];
                if (resident.id == 0) return i;
            }

            return -1;
        }

        /// <summary>
        /// Counts only adults that have spawned, with a nonzero id.
        /// </summary>
        public int CountAdults()
        {
            var result = 0;

            for (int i = 0, count = peeps.Count; i < count; i++)
            {
                var resident = peeps[i];
                if (resident.id != 0 && resident.adult) result++;
            }

            return result;
        }

        /// <summary>
        /// Unlike CountAdults, this also counts children who have not spawned yet.
        /// </summary>
        public bool HasChildren()
        {
            for (int i = 0, count = peeps.Count; i < count; i++)
            {
                if (!peeps[i].adult) return true;
            }

            return false;
        }
    }

    public class ResidenceData
    {
        public ResidentSetData residents;
    }
}
