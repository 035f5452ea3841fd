// Stand-in for Unity: sprites and sound. Nothing is drawn; a played clip prints one line, the speaker.
namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float pitch { get; set; } = 1;

        public void PlayOneShot(AudioClip clip)
        {
            if (enabled && gameObject.activeInHierarchy)
                System.Console.WriteLine("sound: " + clip.name);
        }
    }
}
