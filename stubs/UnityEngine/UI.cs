// Stand-in for the Unity engine (not Unity): plain object tree so the game's code can run on .NET.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.UI {
   public struct ColorBlock {
      public Color normalColor;
   }

   public class Selectable : UIBehaviour {
      public bool interactable = true;
      [SerializeField] ColorBlock m_Colors = new ColorBlock { normalColor = Color.white };
      public ColorBlock colors { get => m_Colors; set => m_Colors = value; }
   }

   public class Button : Selectable, IPointerClickHandler {
      public class ButtonClickedEvent : UnityEvent { }
      [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
      public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
      /// <summary>
      /// Ignores which pointer button clicked, unlike Unity's Button, which reacts to the left
      /// button only.
      /// </summary>
      public virtual void OnPointerClick(PointerEventData eventData) {
         if (isActiveAndEnabled && interactable) m_OnClick.Invoke();
      }
   }

   public abstract class Graphic : UIBehaviour {
      [SerializeField] Color m_Color = Color.white;
      public bool raycastTarget = true;
      public virtual Color color { get => m_Color; set => m_Color = value; }
   }

   public abstract class MaskableGraphic : Graphic { }

   public class Text : MaskableGraphic {
      [SerializeField] string m_Text = "";
      public virtual string text { get => m_Text; set => m_Text = value; }
   }

   public class Image : MaskableGraphic {
      public Sprite sprite;
   }

   public class RawImage : MaskableGraphic {
      public Texture texture;
   }

   public class Toggle : Selectable {
      public bool isOn;
   }

   public class Slider : Selectable {
      public class SliderEvent : UnityEvent<float> { }
      [SerializeField] float m_Value;
      public SliderEvent onValueChanged = new SliderEvent();
      public virtual float value {
         get => m_Value;
         // No clamping to a min and max here; Unity's Slider clamps the value before comparing and
         // firing onValueChanged.
         set {
            if (m_Value == value) return;
            m_Value = value;
            onValueChanged.Invoke(value);
         }
      }
   }

   public class Scrollbar : Selectable {
      public float value;
   }

   public class ScrollRect : UIBehaviour {
      public enum MovementType { Unrestricted, Elastic, Clamped }
      public MovementType movementType = MovementType.Elastic;
   }

   public class Dropdown : Selectable {
      /// <summary>
      /// Empty body; Unity's Dropdown closes its open list.
      /// </summary>
      public void Hide() { }
   }

   public class InputField : Selectable {
      public class SubmitEvent : UnityEvent<string> { }
      public string text = "";
      public SubmitEvent onEndEdit = new SubmitEvent();
   }

   // No layout engine in the stand-in.
   public static class LayoutRebuilder {
      public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
   }
}

namespace TMPro {
   public abstract class TMP_Text : MaskableGraphic {
      [SerializeField] protected string m_text = "";
      public virtual string text { get => m_text; set => m_text = value; }
   }

   public class TextMeshProUGUI : TMP_Text { }
}

// LeanTween (global namespace, as the real library): tweens complete at once in the stand-in.
public class LeanTween : MonoBehaviour {
   public static bool isTweening(GameObject gameObject) => false;
   public static void cancel(GameObject gameObject) { }
   public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) {
      gameObject.transform.localPosition = to;
      return new LTDescr();
   }
}

public class LTDescr {
   /// <summary>
   /// The callback runs before this method returns, so code after the setOnComplete call already
   /// sees its effects.
   /// </summary>
   public LTDescr setOnComplete(Action onComplete) {
      onComplete?.Invoke();
      return this;
   }
}
