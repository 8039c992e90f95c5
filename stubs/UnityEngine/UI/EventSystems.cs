// Stand-in for UnityEngine.EventSystems' UIBehaviour, PointerEventData and IPointerClickHandler (Unity engine is not on this machine).
// There is no event system: the host or a test calls the handlers itself.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class PointerEventData
    {
        // The object the pointer is over.
        public GameObject pointerEnter { get; set; }
    }
}
