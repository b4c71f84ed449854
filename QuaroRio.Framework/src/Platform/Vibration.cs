using UnityEngine;
using UnityEngine.UI;

namespace QuaroRio.Platform {
	public class Vibration {
		#if UNITY_ANDROID
		[System.Runtime.InteropServices.DllImport ("__Internal")] private static extern void Vibration_Vibrate(int style);
		[System.Runtime.InteropServices.DllImport ("__Internal")] private static extern bool Vibration_Support();
		#endif
	}
}
