/*
 * Declares class Messaging with one static, parameterless Connect method that returns immediately.
 */
using UnityEngine;

namespace QuaroRio.Platform {
	public class Messaging {
		public static void Connect() {
		}
	}
}
