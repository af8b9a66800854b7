using System;
using System.Collections.Generic;
using System.IO;
using Game.Screens;
using Game.Services.Filesystem;
using Game.Session.Board;
using Game.UI.Popups;
using MideTra.Math;
using UnityEngine;

namespace Game.Services {

public class TutorialService {
   public bool IsAnyRunning => false;
}

// Runs actions on the next frame
public class Sequencer {
   private List<Action> _next = new List<Action>();

   public void CallNextFrame(Action action) {
      _next.Add(action);
   }

   public void Update() {
      var run = _next;
      _next = new List<Action>();
      foreach (var action in run) {
         action();
      }
   }
}

public class LocService {
   public string GetPattern(string pattern, IRandom rng) => Loc.Get(pattern, rng);
}

// Downloadable content the player owns
public interface IIapHandler {
   bool IsOwned(Util.IAPType pack);
}

public class IapService {
   public IIapHandler handler = new Store.StoreIapHandler();
}

public class CameraService {
   public Camera main => Camera.main;

   public void CenterOn(WorldPos pos) {
      main.transform.localPosition = new Vector3(pos.x, pos.y, main.transform.localPosition.z);
   }

   // a PNG of the camera's view; the stand-in renderer draws nothing, so the image is blank
   public byte[] TakeScreenshotForSavefile(int width, int height) {
      return new Texture2D(width, height).EncodeToPNG();
   }
}

// The popup stack: only the top popup is active
public class DialogService {
   private readonly List<BasePopup> _stack = new List<BasePopup>();
   public MultiSprites multisprites = new MultiSprites();

   public BasePopup Top => _stack.Count > 0 ? _stack[_stack.Count - 1] : null;

   public void AddPopup(BasePopup popup) {
      var top = Top;
      if (top != null) {
         top.OnDeactivated();
         top.gameObject.SetActive(top.showUnderAnother);
      }
      _stack.Add(popup);
      popup.Open();
      popup.OnActivated();
   }

   public void RemovePopup(BasePopup popup) {
      if (!_stack.Contains(popup)) {
         return;
      }
      bool wastop = popup == Top;
      if (wastop) {
         popup.OnDeactivated();
      }
      _stack.Remove(popup);
      popup.Release();
      var top = Top;
      if (wastop && top != null) {
         top.gameObject.SetActive(true);
         top.OnActivated();
      }
   }

   public void RemoveTopPopup() {
      if (Top != null) {
         RemovePopup(Top);
      }
   }
}

// Sprites loaded by name outside of prefabs, cached; null for missing art
public class MultiSprites {
   private readonly Dictionary<string, Sprite> _sprites = new Dictionary<string, Sprite>();

   public Sprite FindOrTryResourceLoad(string name) {
      Sprite sprite;
      if (!_sprites.TryGetValue(name, out sprite)) {
         _sprites[name] = sprite = Resources.Load<Sprite>(name);
      }
      return sprite;
   }
}

// Game states: a pushed state runs at once
public class ScreenService {
   public void Push(GSLoadGame screen) {
      screen.Enter();
   }
}

}
