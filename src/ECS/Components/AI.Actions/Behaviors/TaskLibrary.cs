using System;
using Game.Session.Entities;

namespace Game.AI.Actions.Behaviors
{
    // The tasks of Resources/Behaviors.json: each a target rule, actions and failure actions
    public class TaskLibrary
    {
        public GameScript MakeScript(string task, Entity agent)
        {
            throw new NotImplementedException();
        }
    }
}
