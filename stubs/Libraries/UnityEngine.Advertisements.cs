// Stands in for Unity Ads (legacy API): no ad is ever ready.
namespace UnityEngine.Advertisements {
	public static class Advertisement {
		public static bool IsReady() {
			return false;
		}

		public static void Show() {
			Debug.Log("Advertisement.Show: no ad");
		}
	}
}
