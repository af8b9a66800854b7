using UnityEngine;

namespace Assets.Code.Music {

// Plays the UI click sound of the button it is attached to
public class PlayUISound : MonoBehaviour {
}

}
