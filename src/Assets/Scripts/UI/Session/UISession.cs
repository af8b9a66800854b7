using System;
using Game.Session.Board;
using Game.UI.Session.Flyouts;
using UnityEngine;

namespace Game.UI.Session
{
	// The session's on-screen parts
	public class HudManager
	{
		public FlyoutManager flyouts = new FlyoutManager();
	}

	public static class OneTimeHintUtil
	{
		public static void ShowHint(string key, Action onClick)
		{
			throw new NotImplementedException();
		}

		public static void ShowHint(string key, GridPosF pos)
		{
			throw new NotImplementedException();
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
