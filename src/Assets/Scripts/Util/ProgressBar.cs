/*
 * Wraps a Slider, keeping the exact percentage but showing zero on the slider for small values.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.Util {
  public class ProgressBar {

    private const float THRESH = 0.09f;

    private float _value;
    private Slider _progress;

    public ProgressBar(Slider slider) {
      _progress = slider;
      _value = 0;
    }

    public float percentage {
      get {
        return _value;
      }
      set {
        _value = value;
        // Values of 0.09 and below show as 0; for example, 0.05 is stored but the slider shows 0,
        // while 0.1 shows as 0.1.
        if (_value > THRESH) {
          _progress.value = _value;
        }
        else {
          _progress.value = 0;
        }
      }
    }

  }
}
