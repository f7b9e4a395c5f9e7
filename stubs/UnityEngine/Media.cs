// Stand-in for Unity's audio (AudioSource, AudioClip, UnityEngine.Audio mixer), renderers, materials,
// particles, textures, sprites, TextMesh and WWWForm: plain state holders, nothing is heard or drawn.
// See README.md.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        [System.NonSerialized] bool m_Playing;

        // Playing means a clip was started and not stopped; nothing measures how long it sounds.
        public bool isPlaying { get { return m_Playing; } }

        public void Play() { m_Playing = clip != null && isActiveAndEnabled; }
        public void Stop() { m_Playing = false; }

        // Called by the lifecycle, as Unity starts a playOnAwake source when it is enabled.
        void OnEnable()
        {
            if (playOnAwake)
                Play();
        }

        void OnDisable() { m_Playing = false; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] m_Materials = new Material[0];

        // As in Unity, the getter hands out a copy; assign the array back to change it.
        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                Material[] all = m_Materials.Length > 0 ? sharedMaterials : new Material[1];
                all[0] = value;
                m_Materials = all;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        Color m_StartColor = Color.white;

        public MainModule main { get { return new MainModule(this); } }

        // A view onto its system, as in Unity: setting a property of a copy changes the system.
        public struct MainModule
        {
            readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system) { m_System = system; }

            public MinMaxGradient startColor
            {
                get { return m_System.m_StartColor; }
                set { m_System.m_StartColor = value.color; }
            }
        }

        public struct MinMaxGradient
        {
            public Color color;

            public MinMaxGradient(Color color) { this.color = color; }

            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }
    }

    public enum TextureFormat { RGBA32, RGB24 }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        // Nothing is rendered, so there is nothing to read: the pixels stay blank.
        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }

        // A valid baseline JPEG of this texture's size: one grey channel, every pixel blank mid-grey. All
        // coefficients are zero, so each 8x8 block codes as two bits and the quality makes no difference.
        public byte[] EncodeToJPG(int quality)
        {
            List<byte> jpg = new List<byte> { 0xFF, 0xD8 };                       // start of image
            jpg.AddRange(new byte[] { 0xFF, 0xDB, 0, 67, 0 });                    // quantization table 0: all ones
            jpg.AddRange(Enumerable.Repeat((byte)1, 64));
            jpg.AddRange(new byte[] { 0xFF, 0xC0, 0, 11, 8, (byte)(height >> 8), (byte)height,
                (byte)(width >> 8), (byte)width, 1, 1, 0x11, 0 });                  // frame: one component
            jpg.AddRange(new byte[] { 0xFF, 0xC4, 0, 38 });                       // Huffman tables DC 0 and AC 0,
            foreach (byte table in new byte[] { 0x00, 0x10 })                      // each one 1-bit code: "0" means
            {                                                                     // DC difference 0 / end of block
                jpg.Add(table);
                jpg.Add(1);
                jpg.AddRange(new byte[15]);
                jpg.Add(0);
            }
            jpg.AddRange(new byte[] { 0xFF, 0xDA, 0, 8, 1, 1, 0x00, 0, 63, 0 });   // start of scan
            long bits = 2L * ((width + 7) / 8) * ((height + 7) / 8);
            jpg.AddRange(new byte[bits / 8]);
            if (bits % 8 != 0)
                jpg.Add((byte)(0xFF >> (int)(bits % 8)));                         // pad the last byte with ones
            jpg.AddRange(new byte[] { 0xFF, 0xD9 });                              // end of image
            return jpg.ToArray();
        }
    }

    public class Sprite : Object
    {
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class WWWForm
    {
        public class BinaryField
        {
            public string fieldName, fileName;
            public byte[] contents;
        }

        readonly List<BinaryField> m_Fields = new List<BinaryField>();

        // Stand-in only: what was added, for the Facebook stand-in to post.
        public IList<BinaryField> fields { get { return m_Fields.AsReadOnly(); } }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null)
        {
            m_Fields.Add(new BinaryField
            {
                fieldName = fieldName,
                fileName = fileName ?? "file.dat",
                contents = contents,
            });
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_Values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            m_Values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return m_Values.TryGetValue(name, out value);
        }
    }

    public class AudioMixerGroup : Object
    {
    }
}
