// Stands in for the engine's assets and renderers: named data; nothing is drawn or played.
namespace UnityEngine
{
    public class Material : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
        private string contents;

        public TextAsset(string text)
        {
            contents = text;
        }

        public string text
        {
            get { return contents; }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer
    {
    }

    // Keeps its settings and whether it plays.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
