// Stands in for the IronSource ads SDK: no ad is ever shown.
public class IronSource {
	public static readonly IronSource Agent = new IronSource();

	public void onApplicationPause(bool isPaused) {}
}
