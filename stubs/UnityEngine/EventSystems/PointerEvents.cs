// Stand-in for Unity's event system (UnityEngine.EventSystems): the click handler interface and
// its event data.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
