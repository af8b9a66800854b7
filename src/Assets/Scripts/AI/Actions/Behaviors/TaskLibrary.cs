/*
 * Builds peeps' task scripts from a JSON resource. The constructor turns each task once into
 * template action objects. MakeScript resolves the task's target for one agent and gives a new
 * GameScript fresh clones of those templates, so running scripts share no action state with the
 * library or with each other. Each action's JSON object names a class in Game.AI.Actions, and its
 * other keys fill that class's public members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game.Session.Board;
using Game.Session.Entities;
using MideTra.Utils;
using Newtonsoft.Json.Linq;

namespace Game.AI.Actions.Behaviors
{
    // The tasks of Resources/Behaviors.json: a target rule, actions and failure actions.
    // An action is its class name and the values of its public fields.
    public class TaskLibrary
    {
        private class TaskDefinition
        {
            public string target;
            public List<GameAction> actions, failure;
        }

        private readonly Dictionary<string, TaskDefinition> _tasks = new Dictionary<string, TaskDefinition>();

        public TaskLibrary()
        {
            var json = ResourceUtil.LoadParseAndDeserialize<JObject>("Behaviors", ResourceType.JSONFile);
            foreach (var prop in json.Properties())
            {
                // A task without "target" gets a null rule, which FindTarget leaves without a
                // target; a missing "actions" or "failure" gives an empty list.
                _tasks[prop.Name] = new TaskDefinition
                {
                    target = (string)prop.Value["target"],
                    actions = MakeActions(prop.Value["actions"]),
                    failure = MakeActions(prop.Value["failure"]),
                };
            }
        }

        private static List<GameAction> MakeActions(JToken list)
        {
            var actions = new List<GameAction>();
            foreach (JObject def in list ?? new JArray())
            {
                // With true as the last argument, an unknown class name throws here, so a bad
                // entry makes the constructor fail instead of dropping the action.
                var type = typeof(GameAction).Assembly.GetType("Game.AI.Actions." + (string)def["class"], true);
                var action = (GameAction)Activator.CreateInstance(type);
                // Takes the class key out of the parsed token, so only the remaining keys are
                // written onto the new action's members.
                def.Remove("class");
                Newtonsoft.Json.JsonConvert.PopulateObject(def.ToString(), action);
                actions.Add(action);
            }
            return actions;
        }

        public bool HasTask(string task) => _tasks.ContainsKey(task);

        public GameScript MakeScript(string task, Entity agent)
        {
            // An unknown task name throws KeyNotFoundException; HasTask lets callers check first.
            var def = _tasks[task];
            var context = new ActionContext { agent = agent };
            FindTarget(def.target, context);
            return new GameScript(task, context, def.actions.Select(a => a.Clone()))
            {
                failureActions = def.failure.Select(a => a.Clone()).ToList(),
            };
        }

        // tag:X (the nearest unit whose tags hold X), work, hotelroom, support, exit (the lot's entrance)
        private static void FindTarget(string rule, ActionContext context)
        {
            var peep = context.agent.data.peep;
            switch (rule)
            {
                case null:
                    break;
                case "work":
                    context.targetid = peep.workid;
                    break;
                case "hotelroom":
                    context.targetid = peep.hotelroomid;
                    break;
                case "support":
                    context.targetid = Game.ctx.sim.support.ClaimTask(context.agent);
                    break;
                case "exit":
                    var grid = Game.ctx.board.grid;
                    context.targetpos = new GridPosF(grid.mapleft + 0.5f, grid.mapbottom);
                    break;
                default:
                    // Any other rule is read as tag:X by dropping its first four characters; for
                    // example, tag:bench searches for the tag bench.
                    string tag = rule.Substring("tag:".Length);
                    var from = context.agent.data.placement.gridpos;
                    var nearest = Game.ctx.entityman.entities
                        .Where(e => e.config.unit?.tags != null && e.config.unit.tags.Contains(tag))
                        .OrderBy(e => e.data.placement.gridpos.DistanceTo(from))
                        .FirstOrDefault();
                    // OrderBy is stable, so a tie in distance goes to the entity listed first;
                    // when no entity has the tag, the target id is 0.
                    context.targetid = nearest != null ? nearest.id : 0;
                    break;
            }
        }
    }
}
