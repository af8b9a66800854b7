using Assets.Code;
using Assets.Code.Music;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.Util {
    public enum HLayout { LEFT, CENTER, RIGHT };
    public enum VLayout { TOP, CENTER, BOTTOM };

    public static class UIUtil {
        /// <summary>
        /// Cached after the first successful lookup. Unity's == reports a destroyed canvas as null,
        /// so a new scene's canvas gets looked up again.
        /// </summary>
        private static GameObject _mainCanvas;

        /// <summary>
        /// Used as an optional-parameter default below, so it must stay a compile-time constant.
        /// </summary>
        [NonSerialized]
        public const float DEFAULT_UI_TWEEN_TIME = 0.2f;

        // IMPLEMENTATION NOTE: returns true if any Unity component (Text, Sprite, Mask) is at the pointer position.
        public static bool IsInputOverUI {
            get {
                // With touches present, the first touch's finger is checked. The no-argument form
                // only tests the mouse pointer.
                if (Input.touchCount > 0) {
                    int fingerId = Input.GetTouch(0).fingerId;
                    return EventSystem.current.IsPointerOverGameObject(fingerId);
                } else {
                    return EventSystem.current.IsPointerOverGameObject();
                }
            }
        }


        /// <summary>
        /// Shared across calls to avoid a new list per query. It is cleared before returning, so it
        /// does not keep hit objects referenced between calls.
        /// </summary>
        private static List<RaycastResult> s_rays = new List<RaycastResult>();

        public static GameObject FindUIUnderPointer() {
            bool isOverUI = IsInputOverUI;

            if (!isOverUI) {
                return null;
            }

            PointerEventData eventData = new PointerEventData(EventSystem.current);
            eventData.position = Input.mousePosition;

            EventSystem.current.RaycastAll(eventData, s_rays);
            GameObject hit = null;

            if (s_rays.Count > 0) {
                // RaycastAll sorts the results, so index 0 is the frontmost hit.
                hit = s_rays[0].gameObject;
            }

            s_rays.Clear();
            return hit;
        }

        /// <summary>
        /// The child itself is tested first, then each ancestor up to the root. Returns null if
        /// none has T, or if child is null.
        /// </summary>
        public static GameObject FindUIParentWithComponent<T>(GameObject child) where T : Component {
            GameObject go = child;

            while (go != null) {
                if (go.GetComponent<T>() != null) {
                    return go;
                }
                // Unfortunate hack, could also do foo.parent, foo.parent.parent
                go = go.transform.parent != null ? go.transform.parent.gameObject : null;
            }

            return null;
        }

        public static void AddEventHandler(GameObject go, EventTriggerType type, UnityEngine.Events.UnityAction<BaseEventData> handler) {
            EventTrigger.Entry entry = GetEventTriggerEntry(go, type);

            if (entry != null) {
                entry.callback.AddListener(handler);
            }
        }

        public static void RemoveEventHandler(GameObject go, EventTriggerType type, UnityEngine.Events.UnityAction<BaseEventData> handler) {
            EventTrigger.Entry entry = GetEventTriggerEntry(go, type);

            if (entry != null) {
                entry.callback.RemoveListener(handler);
            }
        }

        public static void RemoveAllEventHandlers(GameObject go, EventTriggerType type) {
            EventTrigger.Entry entry = GetEventTriggerEntry(go, type);

            if (entry != null) {
                entry.callback.RemoveAllListeners();
            }
        }

        /// <summary>
        /// With no EventTrigger on the object, this logs and returns null. Add and remove then do
        /// nothing.
        /// </summary>
        private static EventTrigger.Entry GetEventTriggerEntry(GameObject go, EventTriggerType type) {
            EventTrigger trigger = go.GetComponent<EventTrigger>();
            if (trigger == null) {
                Logger.Error("Game object missing EventTrigger component: " + go);
                return null;
            }

            return GetEventTriggerEntry(trigger, type);
        }

        /// <summary>
        /// Returns the first entry for this event type, or appends one with its own TriggerEvent.
        /// Remove calls therefore also leave an empty entry behind.
        /// </summary>
        private static EventTrigger.Entry GetEventTriggerEntry(EventTrigger trigger, EventTriggerType type) {
            foreach (EventTrigger.Entry entry in trigger.triggers) {
                if (entry.eventID == type) {
                    return entry;
                }
            }

            EventTrigger.Entry newEntry = new EventTrigger.Entry();
            newEntry.eventID = type;
            newEntry.callback = new UnityEngine.EventSystems.EventTrigger.TriggerEvent();
            trigger.triggers.Add(newEntry);
            return newEntry;
        }

        public static GameObject FindCanvas() {
            if (_mainCanvas == null) {
                // FindGameObjectWithTag finds only active objects. If none has the tag, this stays
                // null and every call searches again.
                _mainCanvas = GameObject.FindGameObjectWithTag("MainCanvas");
            }
            return _mainCanvas;
        }

        /// <summary>
        /// Returns null on any lookup or load failure, so callers must check. With no parent, the
        /// clone goes to the scene root.
        /// </summary>
        private static GameObject MakeUIPrefab(UIPrefab name, Transform parent) {
            string path = UIPrefabNames.Get(name);

            // A null path means the enum has no entry in UIPrefabNames, so nothing is loaded.
            // Resources.Load also returns null when no asset exists at the path, and that case is
            // logged below.
            if (path == null) {
                return null;
            }

            UnityEngine.Object prefab = Resources.Load(path);
            if (prefab == null) {
                Logger.Error("Can't find prefab named: " + path);
                return null;
            }

            // With a parent, the clone keeps the prefab's local values under that parent rather
            // than its world position. The as-cast yields null if the resource is not a
            // GameObject.
            GameObject go = parent != null ? UnityEngine.Object.Instantiate(prefab, parent) as GameObject : UnityEngine.Object.Instantiate(prefab) as GameObject;

            // We've seen cases where clicking '?' for a UI ribbon would crash with a 
            // NullReferenceException at UnityEngine.UI.Text.get_cachedTextGenerator. Preload here so this can lazy-loaded later.
            ForceRebuildTextLayoutImmediate(go);

            return go;
        }

        // Generates a new UI object from a prefab.
        public static GameObject MakeUIPrefab(UIPrefab name, GameObject parent) {
            // parent must be non-null here. To instantiate at the scene root, use the one-argument
            // overload.
            return MakeUIPrefab(name, parent.transform);
        }

        public static GameObject MakeUIPrefab(UIPrefab name) {
            // The cast selects the Transform overload. A bare null would be ambiguous between the
            // Transform and GameObject overloads.
            return MakeUIPrefab(name, (Transform) null);
        }

        public static void ForceRebuildTextLayoutImmediate(GameObject go) {
        }

        public static void ForceRebuildLayoutImmediate(GameObject go) {
            // Rebuilds now rather than at the end of the frame, so sizes read right after are
            // current. Requires a RectTransform.
            LayoutRebuilder.ForceRebuildLayoutImmediate(go.GetComponent<RectTransform>());
        }

        // Takes a gameobject (UIPrefab) and makes it a child of a canvas, OVERRIDING whatever
        // its parent may have been. Keep in mind the dimensions are what they are, since 
        // the indicators/buttons/text are all completely hardcoded in the scene.
        public static void AttachUIElement(GameObject canvas, GameObject panelgo, HLayout h, VLayout v) {
            // Passing false keeps the panel's local values instead of preserving its world
            // position.
            panelgo.transform.SetParent(canvas.transform, false);
            PositionOnCanvas(canvas, panelgo, h, v, 0f, 0f);
        }

        /// <summary>
        /// Offsets from the canvas centre. For example, on a 1920x1080 canvas, LEFT/TOP puts the
        /// panel's pivot at (-960, 540) before dx and dy are added.
        /// </summary>
        public static void PositionOnCanvas(GameObject canvas, GameObject panelgo, HLayout h, VLayout v, float dx = 0.0f, float dy = 0.0f) {
            RectTransform rect = canvas.GetComponent<RectTransform>();
            Vector2 halfSize = new Vector2(rect.rect.width / 2f, rect.rect.height / 2f);
            float xpos = (h == HLayout.LEFT) ? -halfSize.x : ((h == HLayout.RIGHT) ? halfSize.x : 0.0f);
            float ypos = (v == VLayout.TOP) ? halfSize.y : ((v == VLayout.BOTTOM) ? -halfSize.y : 0.0f);
            panelgo.transform.localPosition = new Vector3(xpos + dx, ypos + dy, 0.0f);
        }

        public static void DestroyAllChildren(this GameObject go) {
            DestroyAllChildren(go.transform);
        }

        public static void DestroyAllChildren(this Transform tr) {
            while (tr.childCount > 0) {
                // Destroy only takes effect at the end of the frame, so the child is detached
                // first to make childCount drop right away. Without SetParent(null) this loop
                // would never end. Removing from the back avoids re-indexing the remaining
                // children.
                Transform t = tr.GetChild(tr.childCount - 1);
                t.SetParent(null);
                UnityEngine.Object.Destroy(t.gameObject);
            }
        }

        // Does an action with each child GO (and its children, recursively if set to do so). Params: action (delegate)
        public static void WalkChildren(this GameObject go, Action<Transform> action, bool recursive = true) {
            WalkChildren(go.transform, action, recursive);
        }

        public static void WalkChildren(this Transform tr, Action<Transform> action, bool recursive = true) {
            // Pre-order: the action runs on each child before its own children are visited. The
            // starting object itself is never passed to the action.
            foreach (Transform t in tr) {
                action(t);
                if (recursive) {
                    WalkChildren(t, action, recursive);
                }
            }
        }

        /// <summary>
        /// Find accepts slash-separated paths and is tried on direct children first. After that the
        /// search is depth-first, returning the first match.
        /// </summary>
        public static Transform FindChild(this Transform tr, string name, bool recursive) {
            Transform ret = tr.Find(name);
            if (ret != null) {
                return ret;
            }
            if (recursive) {
                foreach (Transform t in tr) {
                    ret = FindChild(t, name, recursive);
                    if (ret != null) {
                        return ret;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The predicate is never applied to tr itself, only to its descendants, in depth-first
        /// pre-order.
        /// </summary>
        public static Transform FindChild(this Transform tr, Predicate<Transform> predicate, bool recursive) {
            foreach (Transform t in tr) {
                if (predicate(t)) {
                    return t;
                }
                if (recursive) {
                    Transform ret = FindChild(t, predicate, recursive);
                    if (ret != null) {
                        return ret;
                    }
                }
            }
            return null;
        }

        // Since all our game elements and menus are GameObjects in GameObjects, have these helper functions to find
        // child game objects to make the children code a bit less verbose.
        public static GameObject GetChild(GameObject dialog, string name) {
            // Find returns null for a missing name, so this and the lookups below throw
            // NullReferenceException rather than returning null.
            return dialog.transform.Find(name).gameObject;
        }

        public static Button GetButton(GameObject dialog, string name) {
            return dialog.transform.Find(name).gameObject.GetComponent<Button>();
        }

        [System.ObsoleteAttribute("Use GetTextMesh instead")]
        public static Text GetTextUGUI(GameObject dialog, string name) {
            return dialog.transform.Find(name).gameObject.GetComponent<Text>();
        }

        public static TextMeshProUGUI GetTextMesh(GameObject dialog, string name) {
            return dialog.transform.Find(name).gameObject.GetComponent<TextMeshProUGUI>();
        }

        public static TextMeshProUGUI GetButtonText(Button dialog) {
            // GetComponentInChildren checks the button itself first and skips inactive children.
            return dialog.GetComponentInChildren<TextMeshProUGUI>();
        }

        public static TextMeshProUGUI GetButtonTextMesh(Button dialog) {
            return dialog.GetComponentInChildren<TextMeshProUGUI>();
        }

        public static T GetUIComp<T>(GameObject dialog, string name) where T : Component {
            return dialog.transform.Find(name).gameObject.GetComponent<T>();
        }

        public static void AdjustLocalPosition(GameObject go, float dx, float dy) {
            Vector3 pos = go.transform.localPosition;
            pos.x += dx;
            pos.y += dy;
            go.transform.localPosition = pos;
        }

        // Wraps up various elements to get game object's (which are assumed to be UI elements) rect
        public static Rect GetUIElementRect(GameObject go) {
            // The rect is in local space, so the parent's or its own scale does not change these
            // sizes.
            return go.GetComponent<RectTransform>().rect;
        }

        // Looks like on game start Unity will read/resize/render a text element incorrectly,
        // IF the game object is not in the starting scene. This is an attempt to work around the issue.
        public static void ForceRectSizeHack(GameObject go, float width, float height) {
            RectTransform rt = go.GetComponent<RectTransform>();
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
        }

        // If we double-click on some dropdown UI elements, unity will sometimes leave the dropdown list on screen and unresponsive,
        // which makes the UI frozen. So... just nuke the list. This is brute force but should work instantly since the list only 
        // has a transform once its shown (it gets deleted when you make a selection or click elsewhere).
        public static void ForceHideAllDropdowns(GameObject go) {
            // Only the legacy UnityEngine.UI.Dropdown is matched. The root object itself is not
            // checked.
            WalkChildren(go, delegate (Transform tr) {
                Dropdown dd = tr.gameObject.GetComponent<Dropdown>();
                if (dd != null) {
                    dd.Hide();
                }
            }, true);
        }

        // Useful for dynamically updated UI groups that have a container element.
        // pass in a factory object that accepts the container as an arg, builds an entry to populate the container,
        // sets up event handlers, and returns the entry prefab.
        // checks the container's current child count, compares this to the UI element count,
        // and either destroys a few elements or constructs a few new ones. Returns true if the container was modified.
        public static bool EnsureEntryCount(GameObject container, int count, Func<GameObject, GameObject> factory) {
            bool ret = false;
            Transform tr = container.transform;
            // Surplus entries are detached before Destroy, for the same deferred-destroy reason as
            // DestroyAllChildren. Trimming from the back keeps the first entries, and their
            // handlers, in place for reuse.
            while (tr.childCount > count) {
                Transform child = tr.GetChild(tr.childCount - 1);
                child.SetParent(null);
                UnityEngine.Object.Destroy(child.gameObject);
                ret = true;
            }

            // The factory must parent exactly one new entry under the container. If it adds none,
            // childCount never rises and this loop never ends.
            while (tr.childCount < count) {
                factory(container);
                ret = true;
            }

            return ret;
        }

        // In lot UI we now use a scroll view, so hitting the bottom of the scroll no longer rubber-bands the collection.
        // We need to explicitly enable this elasticity so it happens again.
        public static void SetScrollRectElasticity(GameObject go, string name) {
            GameObject scrollView = GetChild(go, name);
            SetScrollRectElasticity(scrollView);
        }

        public static void SetScrollRectElasticity(GameObject scrollView) {
            scrollView.GetComponent<ScrollRect>().movementType = ScrollRect.MovementType.Elastic;
        }

        // I tried using the built in Vertical Layout Group element, but it's super clunky
        // and leaves holes between elements, despite the documentation very clearly saying that
        // it does not do that. It also makes weird border guesses about the scroll view container.
        public static void RepositionScrolledContainerEntries(GameObject container, int dy = 0, int skipdx = 0) {
            // Stacks the children top-down by setting their offsets. This assumes each child is
            // anchored at the container's top-left. Inactive children still take space, since
            // childCount includes them. For example, with heights 40 and 40 and dy 5, child 0
            // spans -40..0 and child 1 spans -85..-45, and the container ends 90 tall. Odd indices
            // (1, 3, ...) are shifted right by skipdx.
            Transform tr = container.transform;
            int offset = 0;

            for (int i = 0, n = tr.childCount; i < n; i++) {
                Transform child = tr.GetChild(i);

                // It's a touch rough, but I need an offset every 2nd element to bruteforce-fake a table of styled elements
                // e.g. alternating "stripes" for the category lot sizes, and random element offsets for property cards.
                int xoffset = ((i & 1) == 1) ? skipdx : 0;

                RectTransform rt = child.GetComponent<RectTransform>();
                float width = rt.rect.width;
                float height = rt.rect.height;

                // Width and height are read before the offsets are written, so each child keeps
                // its size and only moves.
                rt.offsetMin = new Vector2(xoffset, offset - height);
                rt.offsetMax = new Vector2(width + xoffset, offset);

                // The dy extra-height thing is just a classic fence post problem
                offset -= (int) rt.rect.height + dy;
            }

            // Make the whole container resize to accommodate its children.
            RectTransform containerRect = container.GetComponent<RectTransform>();
            containerRect.sizeDelta = new Vector2(containerRect.sizeDelta.x, -offset);
        }

        // Show/hide a dynamic scroll bar. Setting things inactive when they dont need it
        // lets you use a cool mask trick to hide fade for the content of that container,
        // so the content looks like it was cut off by the mask, instead of overlapped by the scroll bar itself.
        // I had to do that in art to make a new png for it.
        public static void ShowOrHideScrollbar(GameObject contents, GameObject scrollbar, bool nextframe = true) {
            Action act = delegate () {
                // By the next frame these objects may be destroyed. Unity's overloaded == treats
                // destroyed objects as null, so the action returns quietly.
                if (contents == null || contents.transform == null || contents.transform.parent == null) {
                    return;
                }

                // This assumes the contents container has a parent with a mask, like for our scroll view ui prefab structures
                GameObject container = contents.transform.parent.gameObject;
                if (container == null) {
                    return;
                }

                Rect mask = GetUIElementRect(container);
                Rect content = GetUIElementRect(contents);
                // The scrollbar is shown only when the content is strictly taller than the masking
                // parent. Equal heights hide it.
                scrollbar.SetActive(mask.height < content.height);
            };

            if (nextframe) {
                // The default waits one frame so that layout has sized the content before the
                // heights are compared.
                TimerUtil.RunNextFrame(act);
            }
            else {
                act();
            }
        }

        /// <summary>
        /// Counts inactive children too. An n outside 0..count-1 hides every child.
        /// </summary>
        public static void ShowOnlyNthChild(GameObject container, int n) {
            int i = 0;
            foreach (Transform child in container.transform) {
                child.gameObject.SetActive(i == n);
                i++;
            }
        }

        /// <summary>
        /// Every child with that name is shown, so duplicate names all stay visible.
        /// </summary>
        public static void ShowOnlyNamedChild(GameObject container, string name) {
            foreach (Transform child in container.transform) {
                child.gameObject.SetActive(child.gameObject.name == name);
            }
        }

        public static void AttachSFXToAllButtons(GameObject go) {
            // Only descendants are visited, so a Button on go itself gets no sound component.
            go.WalkChildren(AttachSFXToGameObject);
        }

        public static void AttachSFXToGameObject(Transform tr) {
            AttachSFXToGameObject(tr.gameObject);
        }

        public static void AttachSFXToGameObject(GameObject go) {
            Button btn = go.GetComponent<Button>();

            if (btn != null) {
                Assets.Code.Music.PlayUISound sfx = go.GetComponent<Assets.Code.Music.PlayUISound>();
                // The check keeps repeated calls from stacking duplicate sound components.
                if (sfx == null) {
                    go.AddComponent<Assets.Code.Music.PlayUISound>();
                }
            }
        }

        // place a gameobject that's been added to the canvas at canvaspos, then shift it back
        // inside the canvas where it overflows on the right, left or bottom
        public static void PlaceUIObjectInsideCanvas(GameObject go, Vector2 canvaspos) {
            // pattern: center/middle origin, positive x and y increases R and U respectively

            RectTransform rt = go.GetComponent<RectTransform>();
            // The overflow is measured from canvaspos, the pre-shift position. For example, a
            // canvas 1000 wide, a panel with xMin -100 and xMax 100, and canvaspos.x 950 give a
            // right overflow of 50, so x becomes 900.
            rt.anchoredPosition = canvaspos;

            // desired position + size should stay within rect
            Rect panelrt = rt.rect;
            Rect canvasrt = FindCanvas().GetComponent<RectTransform>().rect;

            float right_overflow = canvaspos.x + panelrt.xMax - canvasrt.width;
            float left_overflow = canvaspos.x + panelrt.xMin;
            float bottom_overflow = canvaspos.y + panelrt.yMin;

            if (right_overflow > 0) {
                rt.anchoredPosition += new Vector2(-right_overflow, 0);
            }

            if (left_overflow < 0) {
                rt.anchoredPosition += new Vector2(-left_overflow, 0);
            }

            if (bottom_overflow < 0) {
                rt.anchoredPosition += new Vector2(0, -bottom_overflow);
            }

            return;
        }



        #region Handle tweening ui stuff

        /// <summary>
        /// Swap a MoveDirection to the opposite direction (Up -> Down)
        /// </summary>
        /// <param name="dir"></param>
        /// <returns></returns>
        public static MoveDirection GetOppositeDirection(MoveDirection dir) {
            switch (dir) {
                case MoveDirection.Up: return MoveDirection.Down;
                case MoveDirection.Down: return MoveDirection.Up;
                case MoveDirection.Left: return MoveDirection.Right;
                case MoveDirection.Right: return MoveDirection.Left;
                // None, and any value not listed, map to None.
                default: return MoveDirection.None;
            }
        }

        /// <summary>
        /// Convert a MoveDirection to a normalized Vector2
        /// </summary>
        /// <param name="dir"></param>
        /// <returns></returns>
        public static Vector2 MoveDirectionToNormalizedVector(MoveDirection dir) {
            switch (dir) {
                case MoveDirection.Up: return Vector2.up;
                case MoveDirection.Down: return Vector2.down;
                case MoveDirection.Left: return Vector2.left;
                case MoveDirection.Right: return Vector2.right;
                default: return new Vector2(0, 0);
            }
        }

        public static MoveDirection NormalizedVectorToMoveDirection(Vector2 dir) {
            // x is tested first, so diagonals resolve horizontally: (0.1, 0.9) gives Right. Any
            // nonzero component counts, so the vector need not be normalized.
            if (dir.x > 0) {
                return MoveDirection.Right;
            }
            else if (dir.x < 0) {
                return MoveDirection.Left;
            }
            else if (dir.y > 0) {
                return MoveDirection.Up;
            }
            else if (dir.y < 0) {
                return MoveDirection.Down;
            }
            else {
                return MoveDirection.None;
            }
        }


        /// <summary>
        /// Converts a move direction to a tween vector (the full height or width of the rect).
        /// </summary>
        /// <param name="dir"></param>
        /// <returns></returns>
        private static Vector2 MoveDirectionToTweenVector(RectTransform rect, MoveDirection dir) {
            Vector2 normal = MoveDirectionToNormalizedVector(dir);
            // Vertical directions travel the rect's height and horizontal ones its width. None
            // yields a zero vector, because the normal is zero.
            float magnitude = (dir == MoveDirection.Down || dir == MoveDirection.Up) ? rect.rect.height : rect.rect.width;
            return normal * magnitude;
        }

        /// <summary>
        /// Check if tween animation is in progress
        /// </summary>
        /// <param name="go"></param>
        /// <returns></returns>
        public static bool IsTweening(GameObject go) {
            return LeanTween.isTweening(go);
        }

        /// <summary>
        /// Tween the existing object away in a direction by its own size.
        /// </summary>
        /// <param name="go"></param>
        /// <param name="dir"></param>
        public static void TweenAway(GameObject go, MoveDirection dir, Action onFinished = null, float seconds = DEFAULT_UI_TWEEN_TIME) {
            RectTransform rect = go.GetComponent<RectTransform>();
            Vector2 vect = MoveDirectionToTweenVector(rect, dir);

            // The target is taken from the current position. Calling this mid-tween therefore
            // offsets from wherever the object is now, not from its resting place.
            Vector3 newPosition = rect.localPosition + (Vector3)vect;

            // Cancelling first keeps two tweens from driving the same object at once.
            LeanTween.cancel(go);
            LeanTween.moveLocal(go, newPosition, seconds).setOnComplete(delegate () {
                onFinished?.Invoke();
            });
        }

        /// <summary>
        /// move the existing object in a direction by its own size, then tween it back to where it was
        /// </summary>
        /// <param name="go"></param>
        /// <param name="dir"></param>
        public static void MoveAndTweenBack(GameObject go, MoveDirection dir, Action onFinished = null, float seconds = DEFAULT_UI_TWEEN_TIME) {
            RectTransform rect = go.GetComponent<RectTransform>();
            // The resting position is captured before the jump. The object then snaps out at once
            // and eases back to it.
            Vector3 newPosition = rect.localPosition;
            Vector2 vect = MoveDirectionToTweenVector(rect, dir);

            rect.localPosition = rect.localPosition + (Vector3)vect;

            LeanTween.cancel(go);
            LeanTween.moveLocal(go, newPosition, seconds).setOnComplete(delegate () {
                onFinished?.Invoke();
            });
        }

        #endregion
    }
}
