// Stand-in for the ad service, which is not rebuilt here: it only prints where an interstitial
// would show.
public class AdsTest {

	public static void _ShowAdmobIntertitial() {
		UnityEngine.MonoBehaviour.print("AdsTest: an interstitial would show here");
	}
}
