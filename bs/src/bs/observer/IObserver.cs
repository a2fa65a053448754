namespace bs.observer;
/// <summary>
/// Implemented by whoever listens to a Subject. Update is called on each Notify.
/// </summary>
public interface IObserver {
    void Update(object subject);
}
