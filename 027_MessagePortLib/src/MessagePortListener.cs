/*
 * Listener contract for MessagePortState changes, inheriting the settable discarded flag.
 */
namespace MessagePortLib
{
    public interface MessagePortListener : DiscardableListener
    {
        void onStateChanged(MessagePortState state);

    }
}
