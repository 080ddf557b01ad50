/// <summary>
/// Callback contract with two notifications, each passing the Cancer instance concerned.
/// </summary>
public interface CancerListener {
    void onNewCancer(Cancer cancer);
    void onAdultCancer(Cancer cancer);
}
