/*
 * String-keyed event contract; listeners registered per type receive the type and payload.
 */
namespace DragonBones
{
    public interface IEventDispatcher<T>
    {
        void DispatchEvent(string type, T eventObject);
        bool HasEventListener(string type);
        void AddEventListener(string type, ListenerDelegate<T> listener);
        void RemoveEventListener(string type, ListenerDelegate<T> listener);
    }
}
