/*
 * Runs a peep and the doors it passes. PeepComponent builds the peep's GameScript from TaskLibrary
 * in StartTask and steps it in UpdateScript until it is done. It also moves and animates the peep
 * while walking, and keeps an optional cart child in line with the peep's visibility.
 * PathComponent turns an open request, as set by ActionWaitForElevator, into an open door for a
 * fixed time.
 */
using Game.AI.Actions;
using Game.Components;
using Game.Session.Board;
using Game.Session.Entities.Config;
using Game.UI.Session;
using UnityEngine;

namespace Game.Session.Entities.Components
{
    // A peep: its running task, its walk, and the delivery cart it may push
    public class PeepComponent : BaseComponent
    {
        public GameScript script;
        private GameObject _cart;
        private bool _usingcart;

        /// <summary>
        /// Idle covers both a peep that was never given a script and one whose script has finished.
        /// </summary>
        public bool IsIdle => script == null || script.IsDone;

        public override void Initialize(Entity entity)
        {
            base.Initialize(entity);
            if (entity.config.peep.hasCart)
            {
                _cart = new GameObject("cart");
                _cart.transform.SetParent(entity.go.transform);
                _cart.AddComponent<Renderer>().material = Game.ctx.materials.GetMaterial(Assets.MaterialName.HDPeeps, "cart", false);
                // The cart starts inactive; SetUsingCart is what shows it.
                _cart.SetActive(false);
            }
        }

        public override void Release()
        {
            script = null;
        }

        public void StartTask(string task)
        {
            script = Game.ctx.schedule.tasks.MakeScript(task, entity);
        }

        public void UpdateScript()
        {
            if (script != null && !script.IsDone)
            {
                script.Update();
            }
        }

        public void SetPeepAndCartVisibility(VisibilityConstraint constraint, bool visible)
        {
            entity.components.sprite.SetVisibility(constraint, visible);
            UpdateCart();
        }

        public void UpdateWalkingPosition(WorldPos pos, PeepAnim anim)
        {
            entity.components.placement.MoveWorld(pos);
            entity.components.sprite.Play(anim.ToString());
        }

        public Entity FindWorkplace() => Game.ctx.entityman.Find(entity.data.peep.workid);

        public void SetUsingCart(bool usingcart)
        {
            // Asking for a cart on a peep whose config has none leaves the cart off.
            _usingcart = usingcart && _cart != null;
            UpdateCart();
        }

        private void UpdateCart()
        {
            _cart?.SetActive(_usingcart);
            if (_cart != null)
            {
                // The cart's renderer copies the peep sprite's enabled state, so hiding the peep
                // for Navigation also hides the cart, while its active flag follows whether it is
                // in use.
                _cart.GetComponent<Renderer>().enabled = entity.components.sprite.visible;
            }
        }

        public void OnNavigationFail(GridCell target, GridPosF targetpos)
        {
            Logger.Warning(entity + " found no way to " + targetpos);
            OneTimeHintUtil.ShowHint("hints.peep.navfail", targetpos);
        }
    }

    // Opens an elevator's door when asked, and closes it again
    public class PathComponent : BaseComponent
    {
        public const float DOOR_OPEN_SECONDS = 1f;
        private float _openfor;

        public void Update(float deltaSimSeconds)
        {
            var path = entity.data.path;
            if (path.openrequested)
            {
                // Each request is consumed here and restarts the timer, so asking again while the
                // door is open keeps it open for another full second.
                path.openrequested = false;
                path.open = true;
                _openfor = DOOR_OPEN_SECONDS;
            }
            else if (path.open && (_openfor -= deltaSimSeconds) <= 0f)
            {
                // Reached only while the door is open with no new request; at steps of 1/30 s the
                // door closes after about 30 updates.
                path.open = false;
            }
        }
    }
}
