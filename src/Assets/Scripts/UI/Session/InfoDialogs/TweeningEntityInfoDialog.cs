using System;
using Game.Services;
using Game.Session;
using Game.Session.Entities;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game.UI.Session.InfoDialogs
{
	// A dialog about one entity that tweens in from a side of the screen
	public abstract class TweeningEntityInfoDialog
	{
		protected GameObject _go;
		private Entity _entity;

		protected static SessionContext ctx => Game.ctx;
		protected ServiceLocator serv => Game.serv;
		public bool showing { get; private set; }

		public TweeningEntityInfoDialog(bool flag1, bool flag2)
		{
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
			throw new NotImplementedException();
		}

		public Entity GetEntity() => _entity;

		public void OnCancel()
		{
			throw new NotImplementedException();
		}
	}
}
