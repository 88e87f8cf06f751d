using UnityEngine;

namespace PridaLia {
	public static class VectorExtensions {
		public static Vector2 NewY(this Vector2 vector, float y) {
			vector.y = y;
			return vector;
		}
	}
}
