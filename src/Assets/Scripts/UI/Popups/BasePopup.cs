using System;
using UnityEngine;

namespace Game.UI.Popups
{
	public enum RibbonBehavior { Default }

	public enum LoadSaveOperation { Load, Save }

	// A dialog on the popup stack
	public abstract class BasePopup
	{
		protected GameObject _go;
		protected readonly bool _modal;
		protected readonly RibbonBehavior _ribbon;

		public BasePopup() : this(true, RibbonBehavior.Default)
		{
		}

		public BasePopup(bool modal, RibbonBehavior ribbon)
		{
			_modal = modal;
			_ribbon = ribbon;
		}

		protected virtual bool _showUnderAnother => false;

		protected abstract GameObject CreateAndAttachGameObject();
		protected abstract void InitializeGameObject();
		protected abstract void ReleaseGameObject();

		public virtual void OnActivated()
		{
		}

		public virtual void OnDeactivated()
		{
		}

		public void Close()
		{
			throw new NotImplementedException();
		}
	}

	public static class OkCancelPopup
	{
		public static void Show(string text, Action onOk, Action onCancel)
		{
			throw new NotImplementedException();
		}
	}
}
