/*
 * Runs two sliding info dialogs for filling an empty space: MoveInAdDialog lists the visible
 * move-in entries for the selected entity's space type and size, and MoveInTenantsDialog lists the
 * candidates one entry has produced. Both subscribe to player cash changes in InitializeGameObject
 * and unsubscribe in ReleaseGameObject, and they rebuild their rows through RefreshContents while
 * showing. Rows are pooled children of "Scroll View/Contents", grown by UIUtil.EnsureEntryCount
 * with MakeEntry, and each row carries a context MonoBehaviour that the click handlers read back.
 * Every state change (start ad, select ad, move in, decline, back) goes through ctx.sim.moveins.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Services.Settings;
using Game.Session.Entities.Components;
using Game.Session.Entities;
using Game.Session.Entities.Data;
using Game.Session.Entities.Config;
using Game.Session.Sim;
using Game.Session.Board;
using Game.UI.Session.InfoDialogs;
using Game.Util;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using MideTra.Utils;
using System.Text;
using Game.Services;
using System.Linq;

namespace Game.UI.Session.MoveIns
{
	// This class handles the dialog you see when deciding what kind of MoveInsEntry to use.
	public class MoveInAdDialog : TweeningEntityInfoDialog
	{
		public MoveInAdDialog() : base(true, false) {}

		protected override GameObject CreateGameObject() {
			return UIUtil.MakeUIPrefab(UIPrefab.MoveInsAdDialog, UIUtil.FindCanvas());
		}

		protected override void InitializeGameObject() {
			// The matching Remove in ReleaseGameObject stops the handler from refreshing a
			// released game object.
			ctx.sim.player.OnCashChange.Add(OnCashChange);
			UIUtil.GetButton(_go, "Close Button").onClick.AddListener(OnCancel);
			UIUtil.SetScrollRectElasticity(_go, "Scroll View");
			// The scrollbar starts hidden; RefreshContents then calls ShowOrHideScrollbar once the
			// rows are built.
			UIUtil.GetChild(_go, "Scroll View/Scrollbar").SetActive(false);
			RefreshContents();
		}

		protected override void ReleaseGameObject() {
			UIUtil.GetButton(_go, "Close Button").onClick.RemoveAllListeners();
			ctx.sim.player.OnCashChange.Remove(OnCashChange);
		}

		public override MoveDirection TweenDirection {
			get { return MoveDirection.Right; }
		}

		private void OnCashChange(Money before, Money after) {
			// Cash changes while the dialog is hidden are ignored, so only a showing dialog
			// re-renders affordability.
			if (showing) { RefreshContents(); }
		}

		protected override void RefreshContents() {
			Entity e = GetEntity();
			// The definition comes from the entity's space, and entries is null-checked below, so
			// a missing list yields zero rows rather than an exception.
			var def = ctx.sim.moveins.FindDefinitionGivenSpaceTypeAndSize(e);
			var entries = ctx.sim.moveins.FindMoveInsEntryList(def);

			GameObject contents = UIUtil.GetChild(_go, "Scroll View/Contents");
			// tmp_moveins is a static scratch list shared by all instances; it is cleared before
			// and after use so it holds no entries between refreshes.
			tmp_moveins.Clear();

			if (entries != null) {
				foreach (MoveInsEntry ent in entries) {
					// Null and invisible entries are skipped, so row i maps to the i-th visible
					// entry, not the i-th entry in the list.
					if (ent == null || !ent.IsEntryVisible()) { continue; }
					tmp_moveins.Add(ent);
				}
			}

			int count = tmp_moveins.Count;
			// The rows are addressed by child index in the loop below, so enough of them must
			// exist first; missing rows are created with MakeEntry.
			UIUtil.EnsureEntryCount(contents, count, MakeEntry);

			for (int i = 0; i < count; i++) {
				var entry = tmp_moveins[i];
				var go = contents.transform.GetChild(i).gameObject;
				// entryid is rewritten on every refresh because a pooled row can end up showing a
				// different entry when visibility changes.
				go.GetComponent<AdEntryContext>().entryid = entry.id;
				UpdateEntry(go, entry);
			}

			tmp_moveins.Clear();
			UIUtil.GetChild(_go, "Scroll View").SetActive(true);
			UIUtil.GetTextMesh(_go, "Title").text = Loc.Get("ui.moveins.adtitle", "name", e!=null ? Loc.Get(e.config.unit.locname) : string.Empty);
			UIUtil.ShowOrHideScrollbar(contents, UIUtil.GetChild(_go, "Scroll View/Scrollbar"));

			// The graphics that decorate the title also need updating.
			if (def != null) {
				UpdateImages(def);
			}
		}

		// Updates the image(s) at the top of the dialog to reflect the category of MoveInEntry being shown.
		private void UpdateImages(MoveInsDefinition def) {
			GameObject root = UIUtil.GetChild(_go, "Images");

			// Every image child is deactivated first so that exactly one image stays active after
			// the switch.
			UIUtil.WalkChildren(root, (tr => { tr.gameObject.SetActive(false); }), false);
			switch (def.type) {
				case EmptySpaceType.Retail:
					UIUtil.GetChild(root, "Retail").SetActive(true);
					break;
				case EmptySpaceType.Restaurant:
					UIUtil.GetChild(root, "Restaurant").SetActive(true);
					break;
				case EmptySpaceType.Office:
					UIUtil.GetChild(root, "Office").SetActive(true);
					break;
				default:
					// Any other space type logs a warning and falls back to the Office image, so
					// the header is never left blank.
					Logger.Warning("Unexpected empty space type: " + def.type);
					UIUtil.GetChild(root, "Office").SetActive(true);
					break;
			}
		}

		private GameObject MakeEntry(GameObject parent) {
			GameObject go = UIUtil.MakeUIPrefab(UIPrefab.MoveInsAdEntry, parent);
			var context = go.AddComponent<AdEntryContext>();
			go.GetComponent<Button>().onClick.AddListener(() => { OnEntryClick(context); });
			return go;
		}

		/// <summary>
		/// Status is checked in order finished, then advertising, then idle; the finished state is
		/// tested first, so it wins if both flags are set.
		/// </summary>
		private void UpdateEntry(GameObject go, MoveInsEntry entry) {
			var manager = ctx.sim.moveins;
			MoveInsEntryStatus status = manager.FindSavedStatus(entry.id);
			UIUtil.GetTextMesh(go, "Header").text = Loc.Get(entry.locname);

			if (status.IsFinishedAdvertising) {
				UpdateTenantsAvailable(go, entry, status);
			} else if (status.IsAdvertising) {
				UpdateWaitingForAd(go, entry, status);
			} else {
				UpdateMaybeStartAdvertising(go, entry, status);
			}
		}

		/// <summary>
		/// A null text hides the label, while an empty string still shows it with no text.
		/// </summary>
		private void SetTextOrHide(GameObject go, string text=null) {
			if (text == null) { go.SetActive(false); }
			else {
				go.SetActive(true);
				go.GetComponent<TextMeshProUGUI>().text = text;
			}
		}

		/// <summary>
		/// The narrow label carries an icon or a count (for example "3" when three candidates are
		/// ready), and the wide label carries the main sentence.
		/// </summary>
		private void SetLabels(GameObject go, string textnarrow, string textwide, bool showpaper=false) {
			SetTextOrHide(UIUtil.GetChild(go, "TextNarrow"), textnarrow);
			SetTextOrHide(UIUtil.GetChild(go, "TextWide"), textwide);
			UIUtil.GetChild(go, "Newspaper").SetActive(showpaper);
		}

		private void UpdateTenantsAvailable(GameObject go, MoveInsEntry entry, MoveInsEntryStatus status) {
			var manager = ctx.sim.moveins;
			MoveInsManager.CanStartAdvertisingResult advert = manager.CanStartAdvertising(entry.id);
			// Missing requirements is tested before the candidate count, so a locked entry always
			// shows the explanation row even if candidates exist.
			bool isMissingReq = (advert == MoveInsManager.CanStartAdvertisingResult.FailedRequirements);
			bool cantAfford = (advert == MoveInsManager.CanStartAdvertisingResult.FailedCannotAfford);
			AdEntryAction action = AdEntryAction.None;

			if (isMissingReq) {
				// Player hasn't unlocked this ad type yet.
				string text = Loc.Get("ui.moveins.adentry.fail");
				text = TextUtil.ColorifyTextMesh(text, "B0B0B0FF", true);
				SetLabels(go, Loc.Get("ui.icon.cross"), text);
				action = AdEntryAction.Explanation;
			} else if (status.candidates.Count == 0) {
				Money cost = (Money)entry.cost.Evaluate();
				string text = Loc.Get("ui.moveins.adentry.cash", "cost", Loc.Money(cost));
				if (cantAfford) { text = TextUtil.ColorifyTextMesh(text, "B0B0B0FF", true); }
				SetLabels(go, Loc.Get("ui.icon.cross"), text);
				// An unaffordable row gets Explanation, so a click opens the info panel instead of
				// reaching StartAdvertising in OnEntryClick.
				action = (cantAfford) ? AdEntryAction.Explanation : AdEntryAction.Callback;
			} else {
				// Callback: let player pick from a list of candidates now
				string text = Loc.GetPluralized("ui.moveins.adentry.ready", status.candidates.Count, "num", status.candidates.Count);
				SetLabels(go, status.candidates.Count.ToString(), text);
				action = AdEntryAction.Callback;
			}
			SetClickable(go, action);
		}

		private void UpdateWaitingForAd(GameObject go, MoveInsEntry entry, MoveInsEntryStatus status) {
			float sec_left = status.AdvertisingSecondsLeft();
			// The remaining seconds are multiplied by GameClock.SIM_SECONDS_PER_CALENDAR_MINUTE
			// before being formatted by TimeSpanMinutes.
			float sim_secs_left = sec_left * GameClock.SIM_SECONDS_PER_CALENDAR_MINUTE;

			// A running ad is not clickable; OnEntryClick also logs a warning if such a row is
			// pressed.
			SetClickable(go, AdEntryAction.None);
			string text = Loc.Get("ui.moveins.adentry.hasad", "time", Loc.TimeSpanMinutes(sim_secs_left));
			SetLabels(go, null, text, true);
		}

		private void UpdateMaybeStartAdvertising(GameObject go, MoveInsEntry entry, MoveInsEntryStatus status) {
			var manager = ctx.sim.moveins;
			Money cost = (Money)entry.cost.Evaluate();
			string mo_text = Loc.Money(cost);
			// Only Success makes the row clickable; any failure leaves it as None, with no
			// explanation chevron, unlike the finished-state rows.
			bool canAct = (manager.CanStartAdvertising(entry.id) == MoveInsManager.CanStartAdvertisingResult.Success);

			SetClickable(go, canAct ? AdEntryAction.Callback : AdEntryAction.None);

			if (canAct) {
				string text = Loc.Get("ui.moveins.adentry.canad", "cost", mo_text);
				SetLabels(go, null, text, true);
			} else {
				string text = Loc.Get("ui.moveins.adentry.canad", "cost", mo_text);
				text = TextUtil.ColorifyTextMesh(text, "B0B0B0FF", true);
				SetLabels(go, null, text, true);
			}
		}

		/// <summary>
		/// None disables the row's button, Explanation toggles its info panel, and Callback acts
		/// through OnEntryClick.
		/// </summary>
		public enum AdEntryAction { None, Explanation, Callback };
		/// <summary>
		/// Added to each row by MakeEntry; entryid is set in RefreshContents and action in
		/// SetClickable.
		/// </summary>
		public class AdEntryContext : MonoBehaviour {
			public string entryid;
			public AdEntryAction action;
			public void Reset(string entryId) {
				entryid = entryId;
				action = AdEntryAction.None;
			}
		}

		/// <summary>
		/// Disabling only the Button component keeps the row visible but stops clicks; the chevron
		/// appears only for Explanation rows.
		/// </summary>
		private void SetClickable(GameObject card, AdEntryAction action) {
			var ctx = card.GetComponent<AdEntryContext>();
			ctx.action = action;

			bool clickable = (action==AdEntryAction.Explanation || action==AdEntryAction.Callback);
			card.GetComponent<Button>().enabled = clickable;

			bool explainable = (action==AdEntryAction.Explanation);
			GetExplanation(card).showingChevron = explainable;
		}

		private void OnEntryClick(AdEntryContext ctx) {
			if (ctx.action == AdEntryAction.Explanation) {
				ToggleCard(ctx);
				return;
			}

			// The saved status is re-read at click time rather than trusting how the row was
			// rendered.
			MoveInsEntryStatus status = Game.ctx.sim.moveins.FindSavedStatus(ctx.entryid);

			if (status.IsFinishedAdvertising) {
				Game.ctx.sim.moveins.OnAdSelected(GetEntity(), ctx.entryid);
			} else if (! status.IsAdvertising) {
				Entity e = GetEntity();
				Game.ctx.sim.moveins.StartAdvertising(ctx.entryid, e);
				// After StartAdvertising, the refresh switches this row to the countdown view.
				RefreshContents();
			} else {
				Logger.Warning("Unexpected movein button press while advertising in progress");
			}
		}

		private CollapsingPanelLayout GetExplanation(GameObject card) {
			return UIUtil.GetUIComp<CollapsingPanelLayout>(card, "Explanation");
		}

		private void ToggleCard(AdEntryContext ctx) {
			var explain = GetExplanation(ctx.gameObject);
			if (explain.IsShowing) { explain.Hide(); }
			else {
				// The explanation text is built only when the panel opens, so it reflects the
				// state at that moment.
				UIUtil.GetTextMesh(explain.gameObject, "Contents/Text").text = ExplainMoveInAdEntry(ctx);
				explain.Show();
			}
		}

		/// <summary>
		/// With AdFinished and two candidates, cnt is 2, so only the responses line and any
		/// requirements are written; with cnt 0 the wait hours and cost are added. The pooled
		/// builder is returned by ProduceValueAndFree.
		/// </summary>
		private static string ExplainMoveInAdEntry(AdEntryContext ctx) {
			StringBuilder sb = StringBuilderPool.Instance.Allocate();
			var ctxsim = Game.ctx.sim;
			var def = ctxsim.moveins.FindDefByEntryId(ctx.entryid);
			var entry = ctxsim.moveins.FindEntry(def, ctx.entryid);
			var moinstat = ctxsim.moveins.FindSavedStatus(ctx.entryid);
			int cnt = (moinstat.status == MoveInsEntryStatus.AdType.AdFinished) ? moinstat.candidates.Count : 0;

			sb.AppendLine(Loc.GetPluralized("ui.moveins.mo.responses", cnt, "num", cnt));

			if (cnt == 0) {
				sb.AppendLine();
				float hr = def.waithours.Evaluate();
				sb.AppendLine(Loc.Get("ui.moveins.mo.time", "time", hr.ToString()));
				Money mo = (Money)entry.cost.Evaluate();
				sb.AppendLine(FeedbackUtil.MakeCostFeedbackString(mo));
			}

			if (entry.reqs != null) {
				FeedbackUtil.AppendRequirementsFeedback(sb, entry.reqs, true);
			}

			return StringBuilderPool.Instance.ProduceValueAndFree(sb);
		}

		private static List<MoveInsEntry> tmp_moveins = new List<MoveInsEntry>(64);
	}

	public class MoveInTenantsDialog : TweeningEntityInfoDialog
	{
		/// <summary>
		/// Set by Show and cleared in OnHide; RefreshTenantList does nothing while it is null.
		/// </summary>
		protected string _entryid;
		/// <summary>
		/// Selects the residential prefabs for both the dialog and its rows, so it must be set
		/// before the game object is created.
		/// </summary>
		protected bool _instant;
		/// <summary>
		/// These builders and lists are reused across GetExplanation calls; _sb is emptied by
		/// ToStringAndReset each time.
		/// </summary>
		private StringBuilder _sb = new StringBuilder();
		private FeedbackRequirementList _reqs = new FeedbackRequirementList();
		private CommentList _comments = new CommentList();

		public MoveInTenantsDialog() : base(true, false) {}

		protected override GameObject CreateGameObject() {
			UIPrefab pre = (_instant) ? UIPrefab.MoveInsTenantsDialogResidential : UIPrefab.MoveInsTenantsDialog;
			return UIUtil.MakeUIPrefab(pre, UIUtil.FindCanvas());
		}

		protected override void InitializeGameObject() {
			ctx.sim.player.OnCashChange.Add(OnCashChange);
			UIUtil.GetButton(_go, "Close Button").onClick.AddListener(OnCancel);
			UIUtil.GetButton(_go, "Decline Button").onClick.AddListener(OnDecline);
			UIUtil.GetButton(_go, "Back Button").onClick.AddListener(OnBack);
			UIUtil.SetScrollRectElasticity(_go, "Scroll View");
			UIUtil.GetChild(_go, "Scroll View/Scrollbar").SetActive(false);
			RefreshContents();
		}

		protected override void ReleaseGameObject() {
			UIUtil.GetButton(_go, "Back Button").onClick.RemoveAllListeners();
			UIUtil.GetButton(_go, "Decline Button").onClick.RemoveAllListeners();
			UIUtil.GetButton(_go, "Close Button").onClick.RemoveAllListeners();
			ctx.sim.player.OnCashChange.Remove(OnCashChange);
		}

		public void Show(Entity e, string entryid, bool instant) {
			// Both fields are assigned before Show(e) because CreateGameObject, MakeEntry and
			// RefreshContents read them during showing.
			_entryid = entryid;
			_instant = instant;
			Show(e);
			if (!instant) { UIUtil.GetChild(_go, "Scroll View/Scrollbar").GetComponent<Scrollbar>().value = 1; }
		}

		public override void OnShow() {
			base.OnShow();
		}

		public override void OnHide() {
			base.OnHide();
			this._entryid = null;
		}

		public override MoveDirection TweenDirection {
			get { return MoveDirection.Right; }
		}

		private void OnCashChange(Money previous, Money current) {
			if (showing) { RefreshContents(); }
		}

		protected override void RefreshContents() {
			Entity e = GetEntity();
			// The dialog fills only when the entity is initialized and still has an emptyspace
			// component; otherwise it schedules its own close.
			if (e != null && e.initialized && e.components.emptyspace != null) {
				RefreshTenantList();
			} else {
				// The data behind this is possibly all garbage, and there's a nontrivial chance the
				// app will crash if and when we try to access it. Close this dialog at the next
				// opportunity.
				serv.sequencer.CallNextFrame(() => {
					// The close is deferred a frame and re-checks showing, so a dialog already
					// hidden by then is left alone.
					if (showing) { OnCancel(); }
				});
			}
		}

		// Finds all the tenants which have applied for this space, and updates the panel accordingly
		private void RefreshTenantList() {
			var manager = ctx.sim.moveins;
			if (_entryid == null) { return; }
			Entity e = GetEntity();
			var status = manager.FindSavedStatus(_entryid);
			// If the entry is not advertising, the rows and title keep whatever they showed
			// before.
			if (status.IsNotAdvertising) { return; }

			List<UnitInstanceData> candidates = status.candidates;
			int candidatecount = status.candidates.Count;
			var def = manager.FindDefByEntryId(_entryid);
			// Without instant data the title is pluralized on the candidate count and Decline is
			// hidden while any tutorial runs; instant definitions use their own title and never
			// show Decline.
			if (def.instant == null) {
				var entry = manager.FindEntry(def, _entryid);
				string desc = entry != null ? Loc.Get(entry.locname) : string.Empty;
				UIUtil.GetTextMesh(_go, "Title").text = Loc.GetPluralized("ui.moveins.adready", candidatecount,
					"name", Loc.Get(e.config.unit.locname),
					"type", desc
				);
				UIUtil.GetChild(_go, "Decline Button").SetActive(!serv.tutorial.IsAnyRunning);
			} else {
				UIUtil.GetTextMesh(_go, "Title").text = Loc.Get(def.instant.title,
					"name", Loc.Get(e.config.unit.locname)
				);
				UIUtil.GetChild(_go, "Decline Button").SetActive(false);

			}

			GameObject contents = UIUtil.GetChild(_go, "Scroll View/Contents");


			UIUtil.EnsureEntryCount(contents, candidatecount, MakeEntry);

			for (int i = 0; i < candidatecount; i++) {
				UpdateEntry(e, def, contents, candidates, i);
			}

			UIUtil.ShowOrHideScrollbar(contents, UIUtil.GetChild(_go, "Scroll View/Scrollbar"));
			UpdateImages(def);

		}

		// The graphics that decorate the title also need updating.
		private void UpdateImages(MoveInsDefinition def) {
			// Only HotelRoom and Residential change the header image; other types leave the images
			// as they are.
			if (def.type == EmptySpaceType.HotelRoom || def.type == EmptySpaceType.Residential) {
				string child = (def.type == EmptySpaceType.HotelRoom) ? "HotelRoom" : "Residential";
				GameObject root = UIUtil.GetChild(_go, "Images");

				UIUtil.WalkChildren(root, (tr => { tr.gameObject.SetActive(false); }), false);
				UIUtil.GetChild(root, child).SetActive(true);
			}
		}

		/// <summary>
		/// Clicking the row toggles its explanation panel, and the Select button inside that panel
		/// performs the move-in.
		/// </summary>
		private GameObject MakeEntry(GameObject parent) {
			UIPrefab pre = (_instant) ? UIPrefab.MoveInsTenantEntryResidential : UIPrefab.MoveInsTenantEntry;
			var go = UIUtil.MakeUIPrefab(pre, parent);
			var ctx = go.AddComponent<TenantEntryContext>();
			go.GetComponent<Button>().onClick.SetListener(() => { OnExplainClick(ctx); });
			Button btn = UIUtil.GetButton(go, "Explanation/Contents/Select");
			btn.onClick.SetListener(() => { OnMoveInClick(ctx); });
			return go;
		}

		/// <summary>
		/// Hotel rooms show the rate from ComputeRoomRate on the unit's template; other spaces show
		/// market rent at the space's grid position. shortForm only picks the shorter text key.
		/// </summary>
		public static string GetRentOrRevsString(UnitInstanceData unit, Entity emptyspace, bool shortForm) {
			GridPos pos = emptyspace.components.placement.GetGridPosition();
			Money amt = (Money)0;
			string locstr = null;
			if (emptyspace.config.emptyspace.type == EmptySpaceType.HotelRoom) {
				locstr = shortForm ? "ui.moveins.hotelroomrate" : "ui.moveins.hotelroomrate.detailed";
				amt = ctx.sim.hotel.ComputeRoomRate(unit.template);
			} else {
				locstr = shortForm ? "ui.moveins.pays" : "ui.moveins.mo.rent";
				amt = UnitConfig.GetRentMarketRate(pos, unit);
			}
			return Loc.Get(locstr, "amt", Loc.Money(amt));
		}

		private void UpdateEntry(Entity e, MoveInsDefinition def, GameObject container, List<UnitInstanceData> candidates, int i) {
			UnitInstanceData unit = candidates[i];
			GameObject go = container.transform.GetChild(i).gameObject;
			// A null unit or entity counts as unable to move in, so the row is rendered greyed
			// with no cost.
			bool canmovein = (unit != null && e != null && Game.ctx.sim.moveins.CanMoveIn(unit, e));
			bool is_instant = (def.instant != null);

			if (canmovein) {
				// Instant definitions show the tenant template's own description; normal ads show
				// a generic yes text.
				string locdesc = (is_instant) ? unit.FindTemplate().unit.locdesc : "ui.moveins.resultyes";
				UIUtil.GetTextMesh(go, "Name").text = unit.name ?? string.Empty;
				UIUtil.GetTextMesh(go, "Description").text = Loc.Get(locdesc);
				UIUtil.GetTextMesh(go, "Cost").text = GetRentOrRevsString(unit, e, true);
			} else {
				string text = (is_instant) ? Loc.Get("ui.moveins.resultno.res") : Loc.Get("ui.moveins.resultno");
				UIUtil.GetTextMesh(go, "Name").text = TextUtil.ColorifyTextMesh(((unit!=null && unit.name != null) ? unit.name : string.Empty), "B0B0B0FF", true);
				UIUtil.GetTextMesh(go, "Description").text = TextUtil.ColorifyTextMesh(text, "B0B0B0FF", true);
				UIUtil.GetTextMesh(go, "Cost").text = string.Empty;
			}

			UIUtil.GetChild(go, "Cost").SetActive(canmovein);
			UIUtil.GetChild(go, "Cross").SetActive(! canmovein);

			TenantEntryContext ctx = go.GetComponent<TenantEntryContext>();
			ctx.unitdata = unit;
			// eid falls back to 0 with no entity; GetExplanation then finds no entity and skips
			// the cost and requirement sections.
			ctx.eid = (e != null) ? e.id : 0;
			ctx.def = def;
			var explanation = UIUtil.GetTextMesh(go, "Explanation/Contents/Text");
			explanation.text = GetExplanation(ctx);
			var select = UIUtil.GetButton(go, "Explanation/Contents/Select");
			// Select is both disabled and hidden when the move-in is not possible.
			select.enabled = canmovein;
			select.gameObject.SetActive(canmovein);
		}

		private void OnExplainClick(TenantEntryContext ctx) {
			var explain = UIUtil.GetUIComp<CollapsingPanelLayout>(ctx.gameObject, "Explanation");
			explain.Toggle();
		}

		private void OnMoveInClick(TenantEntryContext ctx) {
			var em = GetEntity();
			// The move-in uses this dialog's _entryid together with the row's stored definition
			// and unit.
			Game.ctx.sim.moveins.PerformMoveIn(ctx.def, this._entryid, ctx.unitdata, em);
		}

		private void OnDecline() {
			var manager = ctx.sim.moveins;
			Entity e = GetEntity();
			manager.DeclineAllCandidates(e, _entryid);
		}

		private void OnBack() {
			var manager = ctx.sim.moveins;
			Entity e = GetEntity();
			manager.OnReturnToAds(e);
		}

		public class TenantEntryContext : MonoBehaviour {
			public int eid;
			public MoveInsDefinition def;
			public UnitInstanceData unitdata;
		}

		/// <summary>
		/// Builds the text in this order: template description (normal ads only), move-in cost,
		/// requirements, satisfaction modifiers, trash needs, service needs. Each section is added
		/// only when its Populate call returns true, and it returns empty when the unit or its
		/// template is missing.
		/// </summary>
		private string GetExplanation(TenantEntryContext ctx) {
			var data = ctx.unitdata;
			var template = data?.FindTemplate();
			if (data == null || template == null) { return string.Empty; }
			bool is_instant = (ctx.def.instant != null);

			if (!is_instant && template.unit.locdesc != null) {
				_sb.AppendLine(Loc.Get(template.unit.locdesc));
				_sb.AppendLine();
			}

			// First append the move-in cost for this tenant
			Entity entity = Game.ctx.entityman.Find(ctx.eid);
			if (entity != null) {
				Money mo = Game.ctx.sim.moveins.GetMoveInCost(data, entity);
				_sb.AppendLine(FeedbackUtil.MakeBuildCostFeedbackString(mo));
				if (MoveInUtil.PopulateMoveInRequirements(template, entity, _reqs)) {
					_reqs.PopulateString(_sb, 1);
				}
				if (MoveInUtil.PopulateSatisfactionMods(template.unit, _comments)) {
					_comments.PopulateString(_sb, true);
				}
				if (MoveInUtil.PopulateNeedTrash(template.unit, _comments)) {
					_comments.PopulateString(_sb, true);
				}
				if (MoveInUtil.PopulateNeedServices(template, _comments)) {
					_comments.PopulateString(_sb, true);
				}
			}

			// Resetting here leaves _sb empty for the next row's explanation.
			return _sb.ToStringAndReset();
		}
	}
}
