/*
 * Keeps persistent per-type counters in Storage under keys made of "tr." plus the CountType name,
 * such as "tr.session"; OnCounter reads, adds one, writes, saves and returns the new value.
 */
namespace QuaroRio.Platform {
	public class TrackCounter {
		public static int session_begin = 0;
	
		public static string BuildKey(CountType type) {
			return "tr." + type.ToString();
		}
	
		public static int OnCounter(CountType type) {
			int val = GetCounter(type);
			val += 1;

			Storage.SetInt(BuildKey(type), val);
			Storage.Save();

			return val;
		}

		public static int GetCounter(CountType type) {
			return Storage.GetInt(BuildKey(type));
		}

		public static void UpdateCounter(CountType type, int value) {
			Storage.SetInt(BuildKey(type), value);
			Storage.Save();
		}
	}
}
