// Stand-in for Unity's uGUI event system (UnityEngine.EventSystems.EventSystem): a behaviour whose
// `current` instance the host sets; it routes nothing.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
    }
}
