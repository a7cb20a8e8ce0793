// Stand-in for the app store's billing service (not a store): it answers unpaid. Only a test's own
// call may set paid.
public static class Billing {
	public static bool paid;

	public static bool Buy(string productId) {
		UnityEngine.Debug.Log("Billing: " + productId + (paid ? " paid" : " not paid"));
		return paid;
	}
}
