/*
 * Holds the list of worker instances assigned to a workplace.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Game.Session.Sim;
using Game.Session.Entities.Components;

namespace Game.Session.Entities.Data
{
    public class WorkplaceData
    {
        public List<WorkerInstance> workers = new List<WorkerInstance>();

    }
}
