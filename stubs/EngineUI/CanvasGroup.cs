// Stands in for the engine's CanvasGroup: the group's alpha, kept; nothing is drawn.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}
