/*
 * Drives a dialog for one entity through its lifetime. The first Show builds the object through
 * the subclass hooks, tweens it in along TweenDirection and then calls OnShow. A Show while
 * showing only swaps the entity and calls RefreshContents. Hide releases the object and hands it
 * to a tween away whose callback destroys it, then calls OnHide and clears the entity. The showing
 * flag makes a second Hide do nothing.
 */
using Game.Services;
using Game.Session;
using Game.Session.Entities;
using Game.Util;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game.UI.Session.InfoDialogs
{
	// A dialog about one entity that tweens in from a side of the screen. Its prefab is made
	// when it is shown, reused while it shows, and released when it is hidden.
	public abstract class TweeningEntityInfoDialog
	{
		protected GameObject _go;
		private Entity _entity;
		private readonly bool _deselectOnCancel;
		private readonly bool _modal;

		protected static SessionContext ctx => Game.ctx;
		protected ServiceLocator serv => Game.serv;
		public bool showing { get; private set; }

		public TweeningEntityInfoDialog(bool deselectOnCancel, bool modal)
		{
			_deselectOnCancel = deselectOnCancel;
			_modal = modal;
		}

		protected abstract GameObject CreateGameObject();
		protected abstract void InitializeGameObject();
		protected abstract void ReleaseGameObject();
		protected abstract void RefreshContents();
		public abstract MoveDirection TweenDirection { get; }

		public virtual void OnShow()
		{
		}

		public virtual void OnHide()
		{
		}

		public void Show(Entity e)
		{
			_entity = e;
			if (showing)
			{
				RefreshContents();
				return;
			}
			showing = true;
			_go = CreateGameObject();
			InitializeGameObject();
			UIUtil.MoveAndTweenBack(_go, TweenDirection);
			OnShow();
		}

		public void Hide()
		{
			if (!showing)
			{
				return;
			}
			showing = false;
			ReleaseGameObject();
			// Kept in a local so that the callback destroys this object even after _go is cleared,
			// or set again by a later Show.
			var go = _go;
			_go = null;
			UIUtil.TweenAway(go, TweenDirection, () => UnityEngine.Object.Destroy(go));
			OnHide();
			_entity = null;
		}

		public Entity GetEntity() => _entity;

		public void OnCancel()
		{
			Hide();
			if (_deselectOnCancel)
			{
				ctx.board.DoDeselectAll();
			}
		}
	}
}
