/*
 * Holds a whole-cell position or step with component-wise + and -, and an implicit conversion to
 * Vector2; Equals and GetHashCode match ==, so equal values hash alike as dictionary or set keys.
 */
using UnityEngine;

/// <summary>
/// Grid position or direction in whole cells.
/// </summary>
public struct IntVector2
{
	public int x;
	public int y;

	public IntVector2(int x, int y) {
		this.x = x;
		this.y = y;
	}

	public static IntVector2 zero { get { return new IntVector2(0, 0); } }
	public static IntVector2 up { get { return new IntVector2(0, 1); } }
	public static IntVector2 down { get { return new IntVector2(0, -1); } }
	public static IntVector2 left { get { return new IntVector2(-1, 0); } }
	public static IntVector2 right { get { return new IntVector2(1, 0); } }

	public static IntVector2 operator +(IntVector2 a, IntVector2 b) {
		return new IntVector2(a.x + b.x, a.y + b.y);
	}

	public static IntVector2 operator -(IntVector2 a, IntVector2 b) {
		return new IntVector2(a.x - b.x, a.y - b.y);
	}

	public static bool operator ==(IntVector2 a, IntVector2 b) {
		return a.x == b.x && a.y == b.y;
	}

	public static bool operator !=(IntVector2 a, IntVector2 b) {
		return !(a == b);
	}

	public static implicit operator Vector2(IntVector2 v) {
		return new Vector2(v.x, v.y);
	}

	public override bool Equals(object obj) {
		// Boxed values of other types, and null, are never equal.
		if(!(obj is IntVector2)) {
			return false;
		}
		return this == (IntVector2)obj;
	}

	public override int GetHashCode() {
		// Scales each coordinate by its own constant and XORs them, so (1, 0) hashes to 73856093
		// and (0, 1) to 19349663.
		return x * 73856093 ^ y * 19349663;
	}

	public override string ToString() {
		return "(" + x + ", " + y + ")";
	}
}
