/*
 * Keeps a list of observers and calls Update(null) on each one, in the order they were added;
 * subclasses start and stop the capture that leads to Notify.
 */
namespace bs.observer;
public abstract class Subject {
    public abstract bool startCapture();
    public abstract bool stopCapture();
    /// <summary>
    /// Adding the same observer twice makes Notify call it twice; removal drops only the first
    /// match.
    /// </summary>
    public void AddObserver(bs.observer.IObserver observer) {
        observers.Add(observer);
    }
    public void RemoveObserver(bs.observer.IObserver observer) {
        observers.Remove(observer);
    }
    public void Notify() {
        foreach (bs.observer.IObserver observer in observers) {
            observer.Update(null);
        }
    }
    private System.Collections.ArrayList observers = new System.Collections.ArrayList();

    protected Subject() {
    }
}
