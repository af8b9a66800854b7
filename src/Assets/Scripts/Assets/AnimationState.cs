// BE CAREFUL: this object will be put into pools.
// Do not set any data on it in its constructor.
// But you can add member variables, just be sure they are reset
// when the item is put back into the pool.
using MideTra.Math;
using UnityEngine;
using MideTra.Utils; // ObjectPool

using Game.Entities.Config;

namespace Game.Session.Assets {
public class AnimationState : IObjectPoolElement {
   public Renderer renderer;
   public MeshFilter mf;
   public MaterialName atlasname;
   public Atlas atlas;
   public AnimationEntry anim;
   public SpriteDefinition spritedef;
   public int frame;
   /// <summary>
   /// Seconds of simulated time left before the next frame change. SetState zeroes it, so the first
   /// AdvanceFrame call with a positive delta advances at once.
   /// </summary>
   private float dtleft;

   public AnimationState() { } // BE CAREFUL
   public void SetCaches(Renderer renderer, MeshFilter mf) {
      this.renderer = renderer;
      this.mf = mf;
   }

   public void SetState(MaterialName atlasname, Atlas atlas, AnimationEntry anim, SpriteDefinition spritedef) {
      this.atlasname = atlasname;
      this.atlas = atlas;
      this.anim = anim;
      this.spritedef = spritedef;
      this.frame = 0;
      this.dtleft = 0f;
   }

   /// <summary>
   /// Clears both the renderer caches and the animation state, which is what the pooling rule at
   /// the top of the file requires before reuse.
   /// </summary>
   public void Reset() {
      SetCaches(null, null);
      SetState(MaterialName.NONE, null, null, null);
   }

   public bool isValid { get {
      return this.anim != null && this.atlas != null && this.spritedef != null;
   } }

   /// <summary>
   /// The sprite rectangle holds all frames side by side, so its width is split by framecount and
   /// then by the atlas scale. For example, width 400, scale 2 and 4 frames give 50.
   /// </summary>
   public float scaledframew { get {
      return this.spritedef.frame.w / (this.atlas.scale * this.anim.framecount);
   } }

   public float scaledframeh { get {
      return this.spritedef.frame.h / this.atlas.scale;
   } }

   public float rawframew { get {
      return this.spritedef.frame.w / this.anim.framecount;
   } }

   public float rawframeh { get {
      return this.spritedef.frame.h;
   } }

   public void CopyFrameState(AnimationState other) {
      this.frame = other.frame;
      this.dtleft = other.dtleft;
   }

   /// <summary>
   /// Returns true only when a frame boundary was reached. It moves at most one frame per call and
   /// carries any leftover time forward. For example, with fps 10, dtleft 0.02 and a delta of 0.05:
   /// dtleft becomes -0.03, then 0.07, and the frame goes up by one. With fps 0, dtleft becomes
   /// infinite, so every later call returns false.
   /// </summary>
   public bool AdvanceFrame(float deltaSimSeconds) {
      dtleft -= deltaSimSeconds;
      if (dtleft > 0) {
         return false;
      }

      if (anim.fps == 0) {
         // never progress to the next frame
         dtleft = float.PositiveInfinity;
      } else {
         dtleft += (1 / anim.fps);
         // Clamping to 0 means a delta longer than one frame does not pile up extra frames to
         // catch up.
         dtleft = Mathf.Max(0, dtleft); // safety check
         IncrementFrame();
      }
      return true;
   }

   private void IncrementFrame() {
      int numframes = anim.framecount;
      ++this.frame;
      if (this.frame >= numframes || this.frame >= int.MaxValue) {
         this.frame = 0;
      } else if (this.frame < 0) {  // looping backward
         this.frame = numframes - 1;
      }
   }

   /// <summary>
   /// When framecount is 1 or less, the frame is pinned to 0. Otherwise the frame comes from rng
   /// between 0 and framecount.
   /// </summary>
   public void RandomizeFrame(Xorshift rng) {
      int max = anim.framecount-1;
      int min = 0;
      if (max <= min) {
         this.frame = min;
      } else {
         this.frame = rng.Generate(min, max+1);
      }
   }

   /// <summary>
   /// Randomizing the remaining time as well lets instances started together change frames at
   /// different moments. The window is one frame's duration, or 1 second when there is a single
   /// frame or fps is not positive.
   /// </summary>
   public void RandomizeFrameAndTimeLeft(Xorshift rng) {
      RandomizeFrame(rng);
      var timeperframe = 1f;
      if (anim != null && anim.framecount > 1 && anim.fps > 0f) {
         timeperframe = 1f/anim.fps;
      }
      this.dtleft = rng.Generate(0f, timeperframe);
   }
}

}
