/*
 * A popup's object is built by Open: it is created, sound effects are attached to its buttons, and
 * the subclass initializes it. Release lets the subclass clean up and then destroys the object.
 * OnActivated and OnDeactivated are hooks, and Close asks the dialog service to remove the popup.
 * OkCancelPopup shows a text with localized OK and Cancel buttons; each button closes the popup
 * and then runs its callback.
 */
using System;
using Game.Util;
using UnityEngine;

namespace Game.UI.Popups
{
	public enum RibbonBehavior { Default }

	public enum LoadSaveOperation { Load, Save }

	// A dialog on the popup stack (Game.serv.dialogs): made when added, active while on top,
	// released when removed
	public abstract class BasePopup
	{
		protected GameObject _go;
		protected readonly bool _modal;
		protected readonly RibbonBehavior _ribbon;

		/// <summary>
		/// Defaults to a modal popup with the default ribbon.
		/// </summary>
		public BasePopup() : this(true, RibbonBehavior.Default)
		{
		}

		public BasePopup(bool modal, RibbonBehavior ribbon)
		{
			_modal = modal;
			_ribbon = ribbon;
		}

		// whether it stays visible under a newer popup
		protected virtual bool _showUnderAnother => false;
		public bool showUnderAnother => _showUnderAnother;
		public GameObject gameObject => _go;

		protected abstract GameObject CreateAndAttachGameObject();
		protected abstract void InitializeGameObject();
		protected abstract void ReleaseGameObject();

		internal void Open()
		{
			// The object must exist before sound effects attach and before InitializeGameObject,
			// which reads _go.
			_go = CreateAndAttachGameObject();
			UIUtil.AttachSFXToAllButtons(_go);
			InitializeGameObject();
		}

		internal void Release()
		{
			// The subclass cleans up while _go is still valid, before it is destroyed.
			ReleaseGameObject();
			UnityEngine.Object.Destroy(_go);
			_go = null;
		}

		public virtual void OnActivated()
		{
		}

		public virtual void OnDeactivated()
		{
		}

		public void Close()
		{
			Game.serv.dialogs.RemovePopup(this);
		}
	}

	public class OkCancelPopup : BasePopup
	{
		private readonly string _text;
		private readonly Action _onOk, _onCancel;

		/// <summary>
		/// Private: Show is the only way to create one, and Show also puts it on the popup stack.
		/// </summary>
		private OkCancelPopup(string text, Action onOk, Action onCancel)
		{
			_text = text;
			_onOk = onOk;
			_onCancel = onCancel;
		}

		public static void Show(string text, Action onOk, Action onCancel)
		{
			Game.serv.dialogs.AddPopup(new OkCancelPopup(text, onOk, onCancel));
		}

		protected override GameObject CreateAndAttachGameObject()
		{
			return UIUtil.MakeUIPrefab(UIPrefab.OKCancelPopup, UIUtil.FindCanvas());
		}

		protected override void InitializeGameObject()
		{
			UIUtil.GetTextMesh(_go, "Panel/Text").text = _text;
			UIUtil.GetTextMesh(_go, "Panel/Ok Button/Text").text = Services.Loc.Get("button.ok");
			UIUtil.GetTextMesh(_go, "Panel/Cancel Button/Text").text = Services.Loc.Get("button.cancel");
			UIUtil.GetButton(_go, "Panel/Ok Button").onClick.SetListener(() => CloseAndRun(_onOk));
			UIUtil.GetButton(_go, "Panel/Cancel Button").onClick.SetListener(() => CloseAndRun(_onCancel));
		}

		private void CloseAndRun(Action action)
		{
			Close();
			// A null callback is allowed; the button then only closes the popup.
			action?.Invoke();
		}

		protected override void ReleaseGameObject()
		{
		}
	}
}
