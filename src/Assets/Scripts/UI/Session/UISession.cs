/*
 * Session UI helpers: a HUD holder with the flyout manager, move-in dialogs and the set of hints
 * already shown; one-time hint panels with a button; text flyouts that rise and then expire; and
 * AdaReport, a popup listing each peep whose happiness is at or below the bad threshold, with its
 * last thought. Hints and flyouts create prefabs on the canvas that UIUtil finds. Flyouts move and
 * expire only when FlyoutManager.Update is called.
 */
using System;
using System.Collections.Generic;
using Game.Services;
using Game.Session.Board;
using Game.UI.Session.Flyouts;
using Game.Util;
using UnityEngine;

namespace Game.UI.Session
{
	// The session's on-screen parts
	public class HudManager
	{
		public FlyoutManager flyouts = new FlyoutManager();
		/// <summary>
		/// Keys of the hints this HudManager has already shown; ShowHint adds to it.
		/// </summary>
		public HashSet<string> shownHints = new HashSet<string>();
		public MoveIns.MoveInAdDialog moveinAds = new MoveIns.MoveInAdDialog();
		public MoveIns.MoveInTenantsDialog moveinTenants = new MoveIns.MoveInTenantsDialog();
	}

	// A hint shown once per game; its button runs an action, or centres the camera on a place
	public static class OneTimeHintUtil
	{
		public static void ShowHint(string key, Action onClick)
		{
			// HashSet.Add returns false for a key already present, so a second call with the same
			// key shows nothing.
			if (!Game.ctx.hud.shownHints.Add(key)) {
				return;
			}
			var go = UIUtil.MakeUIPrefab(UIPrefab.OneTimeHintPanel, UIUtil.FindCanvas());
			UIUtil.GetTextMesh(go, "Text").text = Loc.Get(key);
			UIUtil.GetButton(go, "Button").onClick.SetListener(() => {
				// The panel is destroyed before the action runs, and the key stays recorded, so
				// the hint does not come back.
				UnityEngine.Object.Destroy(go);
				onClick();
			});
		}

		public static void ShowHint(string key, GridPosF pos)
		{
			// The grid position is converted to a world position only when the button is pressed.
			ShowHint(key, () => Game.serv.camera.CenterOn(Game.ctx.board.grid.GridPosFToWorldPos(pos)));
		}
	}
}

namespace Game.UI.Session.Flyouts
{
	// Texts that rise from a world point and go away after their time
	public class FlyoutManager
	{
		public const float RISE_PER_SECOND = 1f;
		/// <summary>
		/// Each flyout paired with its remaining seconds.
		/// </summary>
		private readonly List<KeyValuePair<GameObject, float>> _flyouts = new List<KeyValuePair<GameObject, float>>();

		public int Count => _flyouts.Count;

		public void MakeSimpleTextFlyout(WorldPos pos, string text, Color color, float scale, float duration)
		{
			var go = UIUtil.MakeUIPrefab(UIPrefab.FlyoutSimple, UIUtil.FindCanvas());
			var label = UIUtil.GetTextMesh(go, "Text");
			label.text = text;
			label.color = color;
			go.transform.localScale = new Vector3(scale, scale, scale);
			// The world point is converted to screen coordinates once, at creation; after that the
			// flyout only rises and does not follow the camera.
			go.transform.localPosition = Camera.main.WorldToScreenPoint((Vector3)pos);
			_flyouts.Add(new KeyValuePair<GameObject, float>(go, duration));
		}

		public void Update(float deltaSimSeconds)
		{
			// Walks backwards so that RemoveAt does not skip the next entry.
			for (int i = _flyouts.Count - 1; i >= 0; i--)
			{
				var go = _flyouts[i].Key;
				// Example: 1.5 s left and a 0.5 s step leave 1.0 s and raise the flyout by 0.5.
				// Once the time left reaches 0 or below, the flyout is destroyed in that same
				// step.
				float left = _flyouts[i].Value - deltaSimSeconds;
				go.transform.localPosition += new Vector3(0, RISE_PER_SECOND * deltaSimSeconds, 0);
				// KeyValuePair is immutable, so the whole entry is replaced.
				_flyouts[i] = new KeyValuePair<GameObject, float>(go, left);
				if (left <= 0f)
				{
					UnityEngine.Object.Destroy(go);
					_flyouts.RemoveAt(i);
				}
			}
		}
	}
}

namespace Game.UI.Session.Ada
{
	// Ada's report: the last thought of each upset peep
	public class AdaReport : Popups.BasePopup
	{
		public enum Type { PeepFeedback }

		private readonly Type _type;

		private AdaReport(Type type)
		{
			_type = type;
		}

		public static void Show(Type type)
		{
			Game.serv.dialogs.AddPopup(new AdaReport(type));
		}

		protected override GameObject CreateAndAttachGameObject()
		{
			return UIUtil.MakeUIPrefab(UIPrefab.AdaReport, UIUtil.FindCanvas());
		}

		protected override void InitializeGameObject()
		{
			var lines = new System.Text.StringBuilder();
			foreach (var peep in Game.ctx.entityman.entities)
			{
				// Entities without peep data are skipped. Because the comparison is at-or-below, a
				// peep at exactly -0.3 is listed.
				if (peep.data.peep != null && peep.data.peep.happiness.current <= global::Game.Session.Entities.Config.PeepConstants.HappinessBad)
				{
					// A peep with no name is listed under its template name.
					lines.AppendLine((peep.data.peep.name ?? peep.config.template) + ": " + global::Game.Session.Entities.Data.PeepData.GetLastThought(peep));
				}
			}
			UIUtil.GetTextMesh(_go, "Panel/Title").text = Loc.Get("ada.report.title");
			// With no upset peeps, the panel shows the localized none message instead of an empty
			// text.
			UIUtil.GetTextMesh(_go, "Panel/Text").text = lines.Length > 0 ? lines.ToString() : Loc.Get("ada.report.none");
			UIUtil.GetButton(_go, "Panel/Close Button").onClick.SetListener(Close);
		}

		protected override void ReleaseGameObject()
		{
		}
	}
}
