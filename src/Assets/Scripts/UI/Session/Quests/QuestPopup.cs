/*
 * QuestManager exposes the quest settings from the global service settings. QuestPopup fills a
 * quest dialog prefab, made on the canvas, with the localized title and text of its definition and
 * an OK button whose click closes the popup; its release step has nothing to undo.
 */
using Game.Services;
using Game.Services.Settings;
using Game.UI.Popups;
using Game.Util;
using UnityEngine;

namespace Game.UI.Session.Quests
{
	// The session's quests, defined in Settings.json
	public class QuestManager
	{
		public QuestSettings settings => Game.serv.globals.settings.quests;
	}

	// Shows a quest's title and text
	public class QuestPopup : BasePopup
	{
		private readonly QuestDefinition _def;

		public QuestPopup(QuestDefinition def)
		{
			_def = def;
		}

		public QuestDefinition quest => _def;

		protected override GameObject CreateAndAttachGameObject()
		{
			return UIUtil.MakeUIPrefab(UIPrefab.QuestDialog, UIUtil.FindCanvas());
		}

		protected override void InitializeGameObject()
		{
			UIUtil.GetTextMesh(_go, "Panel/Title").text = Loc.Get(_def.title);
			UIUtil.GetTextMesh(_go, "Panel/Text").text = Loc.Get(_def.text);
			UIUtil.GetTextMesh(_go, "Panel/Button/Text").text = Loc.Get("button.ok");
			UIUtil.GetButton(_go, "Panel/Button").onClick.SetListener(Close);
		}

		protected override void ReleaseGameObject()
		{
		}
	}
}
