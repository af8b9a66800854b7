/*
 * Shows a scenario's intro text with a speaker portrait and a continue button, and pauses the game
 * clock while open. If the game context is not yet initialized, the pause waits for either start
 * event; otherwise it happens at once. Continue can open a quest popup before closing, and
 * deactivation unpauses and drops any listeners.
 */
using Game.Services;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using Game.Util;
using Game.UI.Session.Quests;
using Game.Systems.Events;

namespace Game.UI.Popups
{
	public class ScenarioIntroPopup : BasePopup
	{
		public string lockey;
		public string showquest;
		public string person;
		private bool _subscribed;

		public ScenarioIntroPopup(string lockey, string showquest, string person) : base(false, RibbonBehavior.Default)
		{
			this.lockey = lockey;
			this.showquest = showquest;
			this.person = person;
		}

		protected override GameObject CreateAndAttachGameObject()
		{
			return UIUtil.MakeUIPrefab(UIPrefab.ScenarioIntroPopup, UIUtil.FindCanvas());
		}

		protected override void InitializeGameObject()
		{
			UIUtil.GetTextMesh(_go, "Panel/Text").text = Loc.Get(lockey);
			UIUtil.GetTextMesh(_go, "Panel/Button/Text").text = Loc.Get("button.continue");
			UIUtil.GetButton(_go, "Panel/Button").onClick.SetListener(OnContinue);

			string portraitName = UIPrefabNames.MakeTutorialPortraitSpriteName(person);
			// When no sprite is found for person, the portrait keeps the prefab's image.
			Sprite portraitSprite = Game.serv.dialogs.multisprites.FindOrTryResourceLoad(portraitName);
			if (portraitSprite != null) {
				GameObject characterObj = UIUtil.GetChild(_go, "Panel/Panel/Images/Character");
				characterObj.GetComponent<Image>().sprite = portraitSprite;
			}

			// Pause the game when you're in the tutorial, so that the player can take their time.
			// Wait for the game to initialize first.
			_subscribed = !Game.ctx.Initialized;
			if (_subscribed) {
				Game.ctx.events.AddListener(GameEventType.GameStartedFinishedLoading, OnStarted);
				Game.ctx.events.AddListener(GameEventType.GameStartedWithoutLoading, OnStarted);
			}
			else {
				// The event argument is unused, so null is passed when the game is already
				// running.
				OnStarted(null);
			}
		}

		private void OnStarted(GameEvent gev)
		{
			// Don't do a recursive reclamation, since nothing will happen during
			// this pause.
			Game.ctx.clock.Pause(this);
			Game.instance.ReclaimMemoryAsync(false, 1.0f);
		}

		protected override void ReleaseGameObject()
		{
		}

		private void OnContinue()
		{
			// A null or empty showquest skips the quest popup; otherwise the quest popup is added
			// before this popup closes.
			if (!string.IsNullOrEmpty(showquest)) {
				var def = Game.ctx.quest.settings.FindItem(showquest);
				Game.serv.dialogs.AddPopup(new QuestPopup(def));
			}
			Close();
		}

		public override void OnDeactivated()
		{
			// Unpause is keyed by this popup, matching Pause(this) in OnStarted.
			Game.ctx.clock.Unpause(this);
			if (_subscribed) {
				_subscribed = false;
				Game.ctx.events.RemoveListener(GameEventType.GameStartedFinishedLoading, OnStarted);
				Game.ctx.events.RemoveListener(GameEventType.GameStartedWithoutLoading, OnStarted);
			}
			base.OnDeactivated();
		}
	}

}
