/*
 * Draws an entity. Initialize adds a renderer and a mesh filter, takes an animation state from a
 * shared pool, and starts the config's first animation at a random frame; Release gives that state
 * back to the pool. Play loads the atlas, sprite and material for an entry. Update advances frames
 * by sim time, and visibility combines separate constraints.
 */
using System.Collections.Generic;
using Game.Entities.Config;
using Game.Session.Assets;
using Game.Session.Entities;
using Game.Session.Entities.Components;
using UnityEngine;

namespace Game.Components
{
    public enum VisibilityConstraint { Navigation }

    // Draws the entity: its atlas sprite on a renderer, animated each frame
    public class SpriteComponent : BaseComponent
    {
        public static readonly LayoutType DEFAULT_LAYOUT = LayoutType.Default;

        private readonly HashSet<VisibilityConstraint> _hidden = new HashSet<VisibilityConstraint>();
        public AnimationState anim;
        public Renderer renderer;

        public override void Initialize(Entity entity)
        {
            base.Initialize(entity);
            renderer = entity.go.AddComponent<Renderer>();
            anim = Game.ctx.materials.animStates.Allocate();
            anim.SetCaches(renderer, entity.go.AddComponent<MeshFilter>());
            var anims = entity.config.sprite.anims;
            if (anims.Count > 0)
            {
                Play(anims[0]);
                // The frame and time left come from the entity's own rng, so entities of one
                // config start at differing frames.
                anim.RandomizeFrameAndTimeLeft(entity.data.ident.rng);
            }
        }

        public override void Release()
        {
            Game.ctx.materials.animStates.Free(anim);
            anim = null;
        }

        // plays the animation whose sprite has this name; a sprite without an entry of its own
        // plays as the first entry does
        public void Play(string img)
        {
            // Playing the animation already shown leaves the state untouched, so repeated calls,
            // such as those from PeepComponent.UpdateWalkingPosition, are cheap.
            if (anim.anim != null && anim.anim.img == img) { return; }
            var anims = entity.config.sprite.anims;
            var entry = anims.Find(a => a.img == img);
            if (entry == null)
            {
                // The new entry goes into the config's shared list, so every entity with that
                // config finds it later. This needs at least one existing entry, because anims[0]
                // is read.
                entry = new AnimationEntry { atlas = anims[0].atlas, layer = anims[0].layer, img = img };
                anims.Add(entry);
            }
            Play(entry);
        }

        private void Play(AnimationEntry entry)
        {
            var materials = Game.ctx.materials;
            var atlasname = entry.FindAtlas(entity.config.sprite);
            anim.SetState(atlasname, materials.GetAtlas(atlasname, entry.img), entry, materials.GetSprite(atlasname, entry.img));
            renderer.material = materials.GetMaterial(atlasname, entry.img, false);
        }

        public void Update(float deltaSimSeconds)
        {
            if (anim.isValid)
            {
                anim.AdvanceFrame(deltaSimSeconds);
            }
        }

        public float GetDepth() => anim.anim != null ? anim.anim.layerdepth : 0f;

        public void SetVisibility(VisibilityConstraint constraint, bool visible)
        {
            // The renderer stays hidden while any constraint is set. A set holds each constraint
            // once, so hiding for Navigation twice and then showing once makes it visible again.
            if (visible) { _hidden.Remove(constraint); } else { _hidden.Add(constraint); }
            renderer.enabled = _hidden.Count == 0;
        }

        public bool visible => renderer.enabled;

        public Vector3 GetAnimationPosition()
        {
            var pos = entity.go.transform.localPosition;
            return anim.anim != null ? new Vector3(pos.x + anim.anim.dx, pos.y + anim.anim.dy, pos.z) : pos;
        }
    }
}
