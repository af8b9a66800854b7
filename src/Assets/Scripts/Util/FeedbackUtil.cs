using System;
using System.Text;
using Game.Session.Entities;
using Game.Session.Entities.Config;
using Game.Session.Sim;
using Game.Systems.Requirements;
using UnityEngine;

namespace Game.Util {

public static class TextUtil {
   public static string ColorifyTextMesh(string text, string rgbaHex, bool flag) {
      throw new NotImplementedException();
   }
}

public static class FeedbackUtil {
   public static string MakeCostFeedbackString(Money cost) { throw new NotImplementedException(); }
   public static string MakeBuildCostFeedbackString(Money cost) { throw new NotImplementedException(); }
   public static void AppendRequirementsFeedback(StringBuilder sb, GameStateRequirements reqs, bool flag) { throw new NotImplementedException(); }
}

public class FeedbackRequirementList {
   public void PopulateString(StringBuilder sb, int indent) { throw new NotImplementedException(); }
}

public class CommentList {
   public void PopulateString(StringBuilder sb, bool flag) { throw new NotImplementedException(); }
}

public static class MoveInUtil {
   public static bool PopulateMoveInRequirements(EntityTemplate template, Entity entity, FeedbackRequirementList reqs) { throw new NotImplementedException(); }
   public static bool PopulateSatisfactionMods(UnitConfig unit, CommentList comments) { throw new NotImplementedException(); }
   public static bool PopulateNeedTrash(UnitConfig unit, CommentList comments) { throw new NotImplementedException(); }
   public static bool PopulateNeedServices(EntityTemplate template, CommentList comments) { throw new NotImplementedException(); }
}

public class CollapsingPanelLayout : MonoBehaviour {
   public bool showingChevron { get; set; }
   public bool IsShowing { get; private set; }
   public void Show() { throw new NotImplementedException(); }
   public void Hide() { throw new NotImplementedException(); }
   public void Toggle() { throw new NotImplementedException(); }
}

}
