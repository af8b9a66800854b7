// Stand-in for the Unity engine (not Unity): plain object tree so the game's code can run on .NET.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Events {
   public delegate void UnityAction();
   public delegate void UnityAction<T0>(T0 arg0);

   // Runtime listeners only (no persistent, inspector-set ones).
   public abstract class UnityEventBase {
      internal readonly List<Delegate> calls = new List<Delegate>();
      public void RemoveAllListeners() => calls.Clear();
   }

   public class UnityEvent : UnityEventBase {
      public void AddListener(UnityAction call) => calls.Add(call);
      public void RemoveListener(UnityAction call) => calls.Remove(call);
      public void Invoke() {
         foreach (UnityAction a in calls.ToArray()) a();
      }
   }

   public class UnityEvent<T0> : UnityEventBase {
      public void AddListener(UnityAction<T0> call) => calls.Add(call);
      public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
      public void Invoke(T0 arg0) {
         foreach (UnityAction<T0> a in calls.ToArray()) a(arg0);
      }
   }
}

namespace UnityEngine.EventSystems {
   public abstract class UIBehaviour : MonoBehaviour { }

   public enum MoveDirection { Left, Up, Right, Down, None }
   public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick }

   public class BaseEventData {
      /// <summary>
      /// The event system argument is ignored in this stub, whereas Unity's BaseEventData keeps it.
      /// </summary>
      public BaseEventData(EventSystem eventSystem) { }
   }

   public class PointerEventData : BaseEventData {
      public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
      public Vector2 position { get; set; }
   }

   public struct RaycastResult {
      public GameObject gameObject { get; set; }
   }

   public interface IPointerClickHandler {
      void OnPointerClick(PointerEventData eventData);
   }

   public class EventTrigger : MonoBehaviour, IPointerClickHandler {
      [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
      [Serializable] public class Entry {
         public EventTriggerType eventID = EventTriggerType.PointerClick;
         public TriggerEvent callback = new TriggerEvent();
      }
      public List<Entry> triggers = new List<Entry>();

      void Execute(EventTriggerType id, BaseEventData eventData) {
         foreach (var e in triggers.ToArray()) if (e.eventID == id) e.callback?.Invoke(eventData);
      }
      public virtual void OnPointerEnter(PointerEventData eventData) => Execute(EventTriggerType.PointerEnter, eventData);
      public virtual void OnPointerExit(PointerEventData eventData) => Execute(EventTriggerType.PointerExit, eventData);
      public virtual void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);
      public virtual void OnPointerUp(PointerEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);
      public virtual void OnPointerClick(PointerEventData eventData) => Execute(EventTriggerType.PointerClick, eventData);
   }

   // In the stand-in it may live without a GameObject (made on first use); Host.Reset clears it.
   public class EventSystem : UIBehaviour {
      internal static EventSystem s_current;
      public static EventSystem current {
         get => s_current ? s_current : (s_current = new EventSystem());
         set => s_current = value;
      }

      public bool IsPointerOverGameObject() => IsPointerOverGameObject(-1);
      /// <summary>
      /// pointerId is ignored and a fresh raycast at Input.mousePosition decides the answer,
      /// whereas Unity checks the pointer with that id against its last raycast results.
      /// </summary>
      public bool IsPointerOverGameObject(int pointerId) {
         var hits = new List<RaycastResult>();
         RaycastAll(new PointerEventData(this) { position = Input.mousePosition }, hits);
         return hits.Count > 0;
      }

      // Hits: active scene objects with an enabled raycast-target Graphic whose sized rect (centred
      // on the world position) holds the point; topmost (last drawn, depth-first) first.
      public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) {
         raycastResults.Clear();
         foreach (var g in Host.All()) {
            if (!(g.transform is RectTransform rt) || rt.sizeDelta.x == 0 || rt.sizeDelta.y == 0) continue;
            if (!g.comps.Exists(c => c is Graphic gr && gr.enabled && gr.raycastTarget)) continue;
            Rect r = rt.rect;
            Vector3 p = rt.position;
            if (new Rect(r.x + p.x, r.y + p.y, r.width, r.height).Contains(eventData.position))
               raycastResults.Insert(0, new RaycastResult { gameObject = g });
         }
      }
   }
}
