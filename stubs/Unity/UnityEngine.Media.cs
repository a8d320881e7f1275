// Stand-in for the Unity engine: assets and media components (Sprite, Texture2D, Material,
// Renderer, AudioClip, AudioSource, Animator, ParticleSystem). Nothing is drawn or heard: assets
// are blank placeholders with names, sounds are printed, triggers reach OnAnimatorTrigger.
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Takes the size from a PNG or JPEG header; false for other data.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24) return false;
            if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return true;
            }
            if (data[0] != 0xFF || data[1] != 0xD8) return false;
            for (int i = 2; i + 9 < data.Length; i += 2 + ((data[i + 2] << 8) | data[i + 3]))
            {
                if (data[i] != 0xFF) return false;
                if (data[i + 1] >= 0xC0 && data[i + 1] <= 0xC3)
                {
                    height = (data[i + 5] << 8) | data[i + 6];
                    width = (data[i + 7] << 8) | data[i + 8];
                    return true;
                }
            }
            return false;
        }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { name = texture != null ? texture.name : "" };
        }
    }

    public class Material : Object { public Texture mainTexture { get; set; } }

    public class Renderer : Component
    {
        Material shared;
        public Material material { get { return shared ?? (shared = new Material { name = name + " (Instance)" }); } set { shared = value; } }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>Placeholder clips last no time, so nothing is ever still playing.</summary>
        public bool isPlaying { get { return false; } }
        public void PlayOneShot(AudioClip clip) { Sound(clip); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { Sound(clip); }
        void Sound(AudioClip c) { Console.WriteLine("Sound: " + (c != null ? c.name : "(none)") + " on " + name); }
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name)
        {
            StandInEngine.OnAnimatorTrigger?.Invoke(this, name);
        }
    }

    public class ParticleSystem : Component { }
}
