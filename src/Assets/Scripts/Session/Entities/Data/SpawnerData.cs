/*
 * Stores spawner state: the delay, a spawning flag, pending visitor requests and the ids of
 * current visitors.
 */
using System;
using System.Collections.Generic;
using Game.Session.Sim;
using Game.Session.Entities.Data;

namespace Game.Session.Entities.Data
{
    [Serializable]
    public class SpawnerData
    {
        public float spawndelay;
        public bool isspawning;
        public List<VisitorSpawnRequest> pendingrequests = new List<VisitorSpawnRequest>();
        public List<int> currentVisitors = new List<int>();
    }
}
