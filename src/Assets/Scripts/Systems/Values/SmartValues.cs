using Game.Session.Board;
using Game.Session.Entities.Config;

namespace Game.Systems.Values {

// A value that game state may modify
public class GameStateModifierConfig {
   public float value;
   public float Evaluate() => value;
}

public class SmartValueConfig {
   public float value;
   public float EvaluateGameStateOnly() => value;
}

// A base value plus a step for each floor above the ground
public class SmartValueLocationBasedConfig {
   public float value;
   public float perfloor;
   public float Evaluate(GridPos pos, EntityTemplate template) => value + perfloor * pos.y;
}

public class SingleTokenGrant {
}

}
