/*
 * Builds the text of requirement and comment feedback. FeedbackUtil and MoveInUtil read game state
 * through Loc and the player. FeedbackRequirementList and CommentList hold the resulting lines and
 * append them to a StringBuilder. CollapsingPanelLayout shows or hides a card section's Contents
 * child. The MoveInUtil methods clear the list the caller passes in before refilling it.
 */
using System.Collections.Generic;
using System.Text;
using Game.Services;
using Game.Session.Entities;
using Game.Session.Entities.Config;
using Game.Session.Sim;
using Game.Systems.Requirements;
using UnityEngine;

namespace Game.Util {

public static class TextUtil {
   // the text in a rich-text colour tag
   public static string ColorifyTextMesh(string text, string rgbaHex, bool colorify) {
      // For "ok" and "112233FF" this gives "<color=#112233FF>ok</color>"; the hex is passed
      // without its '#'.
      return colorify ? "<color=#" + rgbaHex + ">" + text + "</color>" : text;
   }
}

public static class FeedbackUtil {
   public static string MakeCostFeedbackString(Money cost) => Loc.Get("ui.feedback.cost", "cost", Loc.Money(cost));

   public static string MakeBuildCostFeedbackString(Money cost) => Loc.Get("ui.feedback.buildcost", "cost", Loc.Money(cost));

   // a line per token minimum, the unmet ones greyed when asked
   public static void AppendRequirementsFeedback(StringBuilder sb, GameStateRequirements reqs, bool greyUnmet) {
      foreach (var kvp in reqs.tokens) {
         // One line per entry of reqs.tokens, met when the player can spend that many of that
         // token type; an empty map appends nothing.
         bool met = Game.ctx.sim.player.CanSpendTokens(kvp.Key, kvp.Value);
         string line = Loc.Get(met ? "ui.icon.check" : "ui.icon.cross") + " " + Loc.Get("ui.feedback.req.tokens", "num", kvp.Value, "type", kvp.Key);
         sb.AppendLine(greyUnmet && !met ? TextUtil.ColorifyTextMesh(line, "B0B0B0FF", true) : line);
      }
   }
}

// Requirement lines, each met or not
public class FeedbackRequirementList {
   public readonly List<KeyValuePair<string, bool>> lines = new List<KeyValuePair<string, bool>>();

   public void PopulateString(StringBuilder sb, int indent) {
      foreach (var line in lines) {
         // Two spaces go before the icon per indent level: indent 2 with key "Fits" and a true
         // value appends four spaces, the check icon text, a space, then "Fits" and a newline.
         sb.Append(' ', indent * 2).Append(Loc.Get(line.Value ? "ui.icon.check" : "ui.icon.cross")).Append(' ').AppendLine(line.Key);
      }
   }
}

public class CommentList {
   public readonly List<string> comments = new List<string>();

   public void PopulateString(StringBuilder sb, bool bullets) {
      foreach (var comment in comments) {
         sb.AppendLine(bullets ? "- " + comment : comment);
      }
   }
}

// What a tenant asks of the space it would move into
public static class MoveInUtil {
   /// <summary>
   /// Always returns true and leaves exactly two lines: whether the template's size equals the
   /// entity's configured size, and whether the player can pay the build cost computed for the
   /// template at the entity's grid position.
   /// </summary>
   public static bool PopulateMoveInRequirements(EntityTemplate template, Entity entity, FeedbackRequirementList reqs) {
      reqs.lines.Clear();
      reqs.lines.Add(new KeyValuePair<string, bool>(Loc.Get("ui.moveins.req.fits"), template.placement.size == entity.config.placement.size));
      var cost = UnitConfig.GetBuildCost(entity.data.placement.gridpos, template);
      reqs.lines.Add(new KeyValuePair<string, bool>(Loc.Get("ui.moveins.req.cash"), Game.ctx.sim.player.CanSpend(cost)));
      return true;
   }

   public static bool PopulateSatisfactionMods(UnitConfig unit, CommentList comments) {
      // Applies when the satisfaction evaluated on game state alone is anything but zero, so a
      // negative result counts as much as a positive one.
      return Populate(comments, unit.satisfaction.EvaluateGameStateOnly() != 0, "ui.moveins.comment.satisfaction");
   }

   public static bool PopulateNeedTrash(UnitConfig unit, CommentList comments) {
      return Populate(comments, unit.trashproduced != null && unit.trashproduced.Count > 0, "ui.moveins.comment.trash");
   }

   public static bool PopulateNeedServices(EntityTemplate template, CommentList comments) {
      return Populate(comments, template.unit.needservices != null && template.unit.needservices.Count > 0, "ui.moveins.comment.services");
   }

   /// <summary>
   /// Clearing happens even when the comment does not apply; the return value tells whether one was
   /// added.
   /// </summary>
   private static bool Populate(CommentList comments, bool applies, string key) {
      comments.comments.Clear();
      if (applies) {
         comments.comments.Add(Loc.Get(key));
      }
      return applies;
   }
}

// A card part whose contents show or hide; its chevron tells that it can open
public class CollapsingPanelLayout : MonoBehaviour {
   /// <summary>
   /// Looked up by child name on each access; Transform.Find gives null for a missing child, which
   /// makes these members throw.
   /// </summary>
   private GameObject Contents => transform.Find("Contents").gameObject;

   public bool showingChevron {
      get => transform.Find("Chevron").gameObject.activeSelf;
      set => transform.Find("Chevron").gameObject.SetActive(value);
   }

   public bool IsShowing => Contents.activeSelf;
   public void Show() => Contents.SetActive(true);
   public void Hide() => Contents.SetActive(false);
   public void Toggle() => Contents.SetActive(!IsShowing);
}

}
