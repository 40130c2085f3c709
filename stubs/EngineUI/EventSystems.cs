// Stands in for the engine's UnityEngine.EventSystems: the selection event an input field sends.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }

    public interface ISelectHandler
    {
        void OnSelect(BaseEventData eventData);
    }
}
