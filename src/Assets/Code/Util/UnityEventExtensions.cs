/*
 * Replaces whatever runtime listeners a UI event holds with a single callback, for plain events,
 * one-argument events, input-field submit events and slider events.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Game.Util {
    /// <summary>
    /// utility code to make it easier to work with UnityEvent
    /// </summary>
    public static class UnityEventExtensions {

        public static void SetListener(this UnityEvent evt, UnityAction call) {
            // RemoveAllListeners clears only listeners added from script, so calls wired up
            // persistently in the Inspector still fire alongside the new one.
            evt.RemoveAllListeners();
            evt.AddListener(call);
        }

        public static void SetListener<T>(this UnityEvent<T> evt, UnityAction<T> call) {
            evt.RemoveAllListeners();
            evt.AddListener(call);
        }

        public static void SetListener(this InputField.SubmitEvent evt, UnityAction<string> call) {
            evt.RemoveAllListeners();
            evt.AddListener(call);
        }

        public static void SetListener(this Slider.SliderEvent evt, UnityAction<float> call) {
            evt.RemoveAllListeners();
            evt.AddListener(call);
        }
    }
}
