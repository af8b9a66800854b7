/*
 * Three value types for board positions: WorldPos in world units, GridPos as whole cell
 * coordinates, and GridPosF as fractional cell coordinates. Each provides distance, addition,
 * scaling, exact component-wise equality and a hash formed by XOR of the two components. GridPos
 * widens to GridPosF implicitly, and GridPosF floors back to GridPos explicitly. Converting
 * GridPosF to WorldPos goes through the grid of the current session.
 */
using System;
using MideTra.Math;
using Game.Util;

using GridPos = Game.Session.Board.GridPos;
using GridPosF = Game.Session.Board.GridPosF;
using WorldPos = Game.Session.Board.WorldPos;

using UnityEngine;

namespace Game.Session.Board {

[System.Diagnostics.DebuggerDisplay("WorldPos: {ToString()}")]
public struct WorldPos : IEquatable<WorldPos> {
   public float x;
	public float y;
	public WorldPos(float x, float y) {
      this.x = x;
      this.y = y;
   }

   public float DistanceTo(WorldPos other) {
      return VectorUtil.Distance(x, y, other.x, other.y);
   }

   public static explicit operator Vector2(WorldPos pos) {
      return new Vector2(pos.x, pos.y);
   }

   /// <summary>
   /// z is left at 0, and converting back from a Vector3 drops z.
   /// </summary>
   public static explicit operator Vector3(WorldPos pos) {
      return new Vector3(pos.x, pos.y);
   }

   public static explicit operator WorldPos(Vector3 vec) {
      return new WorldPos(vec.x, vec.y);
   }

   public static explicit operator WorldPos(Vector2 vec) {
      return new WorldPos(vec.x, vec.y);
   }

   public static WorldPos Lerp(WorldPos a, WorldPos b, float p) {
      return new WorldPos(MathUtil.Interpolate(p, a.x, b.x), MathUtil.Interpolate(p, a.y, b.y));
   }

   public override string ToString() {
      return "[" + x + ", " + y + "]";
	}

   public WorldPos Add(WorldPos other) {
      return new WorldPos(x + other.x, y + other.y);
   }

   public WorldPos Add(float x, float y) {
      return new WorldPos(this.x + x, this.y + y);
   }

   public WorldPos Multiply(float scalar) {
      return new WorldPos(x * scalar, y * scalar);
   }

   /// <summary>
   /// Both components must match exactly as floats.
   /// </summary>
   public bool Equals(WorldPos other) {
      return x == other.x && y == other.y;
   }

   public override bool Equals(object obj) {
      return obj != null && obj is WorldPos && Equals((WorldPos)obj);
   }

   /// <summary>
   /// XOR makes swapped coordinates collide: (1, 2) and (2, 1) get the same hash. Equal values
   /// always hash alike.
   /// </summary>
   public override int GetHashCode() {
      return x.GetHashCode() ^ y.GetHashCode();
   }

   public static bool operator ==(WorldPos a, WorldPos b) {
      return a.Equals(b);
   }

   public static bool operator !=(WorldPos a, WorldPos b) {
      return !a.Equals(b);
   }
}

[System.Diagnostics.DebuggerDisplay("GridPos: {ToString()}")]
public struct GridPos : IEquatable<GridPos> {
   public int x;
   public int y;
   public GridPos(int x, int y) {
      this.x = x; this.y = y;
   }

   public float DistanceTo(GridPos other) {
      return VectorUtil.Distance(x, y, other.x, other.y);
   }

   public float DistanceTo(GridPosF other) {
      return VectorUtil.Distance(x, y, other.x, other.y);
   }

   public GridPos Add(GridPos other) {
      return new GridPos(x + other.x, y + other.y);
   }
   public GridPos Add(int x, int y) {
      return new GridPos(this.x + x, this.y + y);
   }
   /// <summary>
   /// Adding floats, or scaling, promotes the result to GridPosF.
   /// </summary>
   public GridPosF Add(float x, float y) {
      return new GridPosF(this.x + x, this.y + y);
   }

   public GridPosF Add(GridPosF other) {
      return new GridPosF(x + other.x, y + other.y);
   }

   public GridPosF Multiply(float scalar) {
      return new GridPosF(x * scalar, y * scalar);
   }

   /// <summary>
   /// Implicit widening, so a GridPos can be passed wherever a GridPosF is expected.
   /// </summary>
   public static implicit operator GridPosF(GridPos pos) {
      return new GridPosF(pos.x, pos.y);
   }

	public override string ToString() {
      return "[" + x + ", " + y + "]";
	}

   public bool Equals(GridPos other) {
      return x == other.x && y == other.y;
   }

   public override bool Equals(object obj) {
      return obj != null && obj is GridPos && Equals((GridPos)obj);
   }

   public override int GetHashCode() {
      return x.GetHashCode() ^ y.GetHashCode();
   }

   public static bool operator ==(GridPos a, GridPos b) {
      return a.Equals(b);
   }

   public static bool operator !=(GridPos a, GridPos b) {
      return !a.Equals(b);
   }
}

[System.Diagnostics.DebuggerDisplay("GridPosF: {ToString()}")]
public struct GridPosF : IEquatable<GridPosF> {
   public float x;
   public float y;
   public GridPosF(float x, float y) {
      this.x = x; this.y = y;
   }

   public float DistanceTo(GridPos other) {
      return VectorUtil.Distance(x, y, other.x, other.y);
   }

   public float DistanceTo(GridPosF other) {
      return VectorUtil.Distance(x, y, other.x, other.y);
   }

   public GridPosF Add(GridPosF other) {
      return new GridPosF(x + other.x, y + other.y);
   }

   public GridPosF Add(GridPos other) {
      return new GridPosF(x + other.x, y + other.y);
   }

   public GridPosF Add(float x, float y) {
      return new GridPosF(this.x + x, this.y + y);
   }

   public GridPosF Multiply(float scalar) {
      return new GridPosF(x * scalar, y * scalar);
   }

   /// <summary>
   /// Needs Game.ctx.board.grid to exist, that is, a session whose BoardManager has been
   /// initialized.
   /// </summary>
   public WorldPos ToWorldPos() {
      return Game.ctx.board.grid.GridPosFToWorldPos(this);
   }

   /// <summary>
   /// Floors rather than truncates, so negative values go to the cell below or to the left. For
   /// example, (2.7, -0.3) becomes (2, -1), whereas a plain cast would give (2, 0).
   /// </summary>
   public static explicit operator GridPos(GridPosF pos) {
      return new GridPos(
            (int)Math.Floor(pos.x),
            (int)Math.Floor(pos.y));
   }

   public override string ToString() {
      return "[" + x + ", " + y + "]";
   }

   public bool Equals(GridPosF other) {
      return x == other.x && y == other.y;
   }

   public override bool Equals(object obj) {
      return obj != null && obj is GridPosF && Equals((GridPosF)obj);
   }

   public override int GetHashCode() {
      return x.GetHashCode() ^ y.GetHashCode();
   }

   public static bool operator ==(GridPosF a, GridPosF b) {
      return a.Equals(b);
   }

   public static bool operator !=(GridPosF a, GridPosF b) {
      return !a.Equals(b);
   }
}

}
