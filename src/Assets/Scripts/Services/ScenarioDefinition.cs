/*
 * Data read from Scenario.json: the lot's size in cells, starting cash and hour, an intro, and the
 * entities placed at start by template and cell.
 */
using System.Collections.Generic;
using Game.Session.Board;

namespace Game.Services {

public class ScenarioIntro {
   public string lockey;
   public string quest;
   public string person;
}

public class ScenarioEntity {
   public string template;
   public int x, y;
}

// Resources/Scenario.json: the building a game starts with
public class ScenarioDefinition {
   public string bldgname;
   public GridPos lot;
   public int cash;
   public float hour;
   public ScenarioIntro intro;
   public List<ScenarioEntity> entities = new List<ScenarioEntity>();
}

}
