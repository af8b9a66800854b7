using System;
using System.Collections.Generic;
using Game.UI.Popups;
using UnityEngine;

namespace Game.UI.Session.Quests
{
	public class QuestDefinition
	{
		public string id;
	}

	public class QuestSettings
	{
		public List<QuestDefinition> items = new List<QuestDefinition>();

		public QuestDefinition FindItem(string id) => items.Find(q => q.id == id);
	}

	public class QuestManager
	{
		public QuestSettings settings = new QuestSettings();
	}

	public class QuestPopup : BasePopup
	{
		private readonly QuestDefinition _def;

		public QuestPopup(QuestDefinition def)
		{
			_def = def;
		}

		protected override GameObject CreateAndAttachGameObject()
		{
			throw new NotImplementedException();
		}

		protected override void InitializeGameObject()
		{
			throw new NotImplementedException();
		}

		protected override void ReleaseGameObject()
		{
			throw new NotImplementedException();
		}
	}
}
