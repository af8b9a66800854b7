using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // Starts the game as examples/Player does: the scene prefab, then frames and input.
    public static class GameRun
    {
        /// <summary>
        /// At 30 frames a second, Frames(370) advances about 12.3 seconds.
        /// </summary>
        public const float FRAME = 1f / 30f;

        public static void Start()
        {
            // Each start gets a new, empty folder name under the temp directory, so test runs
            // don't share files written there.
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid()));
            UnityEngine.Debug.quiet = true;
            Host.Reset();
            Host.LoadScene("Scene");
            Host.RunFrame(FRAME);
        }

        // starts and closes the scenario intro, so that the clock runs
        public static void StartPlaying()
        {
            Start();
            Game.serv.dialogs.RemoveTopPopup();
        }

        // clicks the object at the path under the root, as the Player's press does
        public static void Press(GameObject root, string path)
        {
            // "." means the root itself. A path that isn't found gives null, and target.gameObject
            // then throws.
            var target = path == "." ? root.transform : root.transform.Find(path);
            foreach (var handler in target.gameObject.GetComponents<UnityEngine.EventSystems.IPointerClickHandler>())
            {
                handler.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
            }
            Host.RunFrame(FRAME);
        }

        // a left click at a world point, as the Player's click does
        public static void Click(float x, float y)
        {
            // The world point goes through Camera.main, so the click follows the camera's
            // position.
            Input.SetMousePosition(Camera.main.WorldToScreenPoint(new Vector3(x, y, 0)));
            Input.PressMouseButton(0);
            Host.RunFrame(FRAME);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Host.RunFrame(FRAME);
            }
        }
    }
}
