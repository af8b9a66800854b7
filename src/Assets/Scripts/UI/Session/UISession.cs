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
		public HashSet<string> shownHints = new HashSet<string>();
	}

	// A hint shown once per game; its button runs an action, or centres the camera on a place
	public static class OneTimeHintUtil
	{
		public static void ShowHint(string key, Action onClick)
		{
			if (!Game.ctx.hud.shownHints.Add(key)) {
				return;
			}
			var go = UIUtil.MakeUIPrefab(UIPrefab.OneTimeHintPanel, UIUtil.FindCanvas());
			UIUtil.GetTextMesh(go, "Text").text = Loc.Get(key);
			UIUtil.GetButton(go, "Button").onClick.SetListener(() => {
				UnityEngine.Object.Destroy(go);
				onClick();
			});
		}

		public static void ShowHint(string key, GridPosF pos)
		{
			ShowHint(key, () => Game.serv.camera.CenterOn(Game.ctx.board.grid.GridPosFToWorldPos(pos)));
		}
	}
}

namespace Game.UI.Session.Flyouts
{
	public class FlyoutManager
	{
		public void MakeSimpleTextFlyout(WorldPos pos, string text, Color color, float scale, float duration)
		{
			throw new NotImplementedException();
		}
	}
}

namespace Game.UI.Session.Ada
{
	public static class AdaReport
	{
		public enum Type { PeepFeedback }

		public static void Show(Type type)
		{
			throw new NotImplementedException();
		}
	}
}
