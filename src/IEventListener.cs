/// <summary>
/// Contract for components that subscribe and unsubscribe their dispatcher event handlers as a
/// pair.
/// </summary>
public interface IEventListener
{
    void AddEventHandlers();

    void RemoveEventHandlers();
}
