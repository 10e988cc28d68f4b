// Stand-in for the engine's audio, rendering and 2D physics components and assets (AudioSource, AudioListener,
// renderers, Material, Sprite, Texture, colliders, Rigidbody2D, ParticleSystem, Physics2D). They keep their
// values; nothing is drawn or heard, and physics is limited to moving bodies by their velocity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal AudioClip() { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public float volume = 1f;
        [NonSerialized] internal bool playing;
        [NonSerialized] internal AudioClip lastOneShot;

        public void Play() => playing = clip != null;

        public void Stop() => playing = false;

        /// <summary>
        /// volumeScale is ignored and only the last clip is kept, whereas Unity plays each clip
        /// over the others at the source volume times volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) => lastOneShot = clip;
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    public class Texture : Object
    {
        internal Texture() { }
    }

    public class Sprite : Object
    {
        internal Rect area = new Rect(0f, 0f, 100f, 100f);
        internal float unitPixels = 100f;

        internal Sprite() { }

        public Rect rect => area;

        public float pixelsPerUnit => unitPixels;
    }

    public class Material : Object
    {
        [NonSerialized] Dictionary<string, object> properties = new Dictionary<string, object> { { "_Color", Color.white }, { "_MainTex", null } };

        internal Material() { }

        internal override void OnCloned(Object source) => properties = new Dictionary<string, object>(((Material)source).properties);

        public Color color
        {
            get { return properties.TryGetValue("_Color", out var c) && c is Color col ? col : Color.white; }
            set { properties["_Color"] = value; }
        }

        public bool HasProperty(string name) => properties.ContainsKey(name);

        public void SetColor(string name, Color value) => properties[name] = value;

        public void SetFloat(string name, float value) => properties[name] = value;

        public void SetTexture(string name, Texture value) => properties[name] = value;

        public void SetTextureOffset(string name, Vector2 value)
        {
            properties[name + "_ST"] = value;
            if (!properties.ContainsKey(name)) properties[name] = null;
        }

        public Vector2 GetTextureOffset(string name) => properties.TryGetValue(name + "_ST", out var v) ? (Vector2)v : Vector2.zero;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public int sortingLayerID;
        internal Material sharedMaterial;
        [NonSerialized] Material[] allMaterials;
        [NonSerialized] bool ownMaterial;

        // As in the engine, reading material gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!ownMaterial && sharedMaterial != null)
                {
                    string original = sharedMaterial.name;
                    sharedMaterial = (Material)Cloning.CloneAsset(sharedMaterial);
                    sharedMaterial.name = original + " (Instance)";
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
            set { sharedMaterial = value; allMaterials = null; ownMaterial = true; }
        }

        public Material[] materials
        {
            get { return allMaterials != null ? (Material[])allMaterials.Clone() : new[] { material }; }
            set { allMaterials = (Material[])value.Clone(); sharedMaterial = allMaterials.FirstOrDefault(); ownMaterial = true; }
        }

        /// <summary>
        /// This gives a zero-sized box at the object's position, where Unity gives the world bounds
        /// of the drawn geometry.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        public override Bounds bounds
        {
            get
            {
                Vector3 size = sprite == null ? Vector3.zero : (Vector3)(sprite.rect.size / sprite.pixelsPerUnit);
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), 0f));
            }
        }
    }

    public class TrailRenderer : Renderer
    {
        [NonSerialized] internal int clears;

        /// <summary>
        /// This only counts calls, whereas Unity removes every point of the trail.
        /// </summary>
        public void Clear() => clears++;
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class Collider : Component { }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal Rect WorldRect()
        {
            Vector3 scale = transform.lossyScale;
            Vector2 s = new Vector2(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y));
            Vector2 centre = transform.position + new Vector3(offset.x * scale.x, offset.y * scale.y);
            return new Rect(centre.x - s.x / 2, centre.y - s.y / 2, s.x, s.y);
        }
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public Vector2 velocity;
    }

    public class ParticleSystem : Component
    {
        public float startLifetime = 5f;
        [NonSerialized] internal bool playing;

        public void Play() => playing = true;

        public void Stop() => playing = false;

        /// <summary>
        /// This does nothing here, whereas Unity removes all live particles.
        /// </summary>
        public void Clear() { }
    }

    public static class Physics2D
    {
        // Axis-aligned overlap with the enabled box colliders of active objects (the angle is not applied).
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle)
        {
            float left = point.x - size.x / 2, right = point.x + size.x / 2, bottom = point.y - size.y / 2, top = point.y + size.y / 2;
            return Engine.FindAll(typeof(BoxCollider2D)).Cast<BoxCollider2D>().Where(b => b.enabled).Where(b =>
            {
                Rect r = b.WorldRect();
                return r.x <= right && r.xMax >= left && r.y <= top && r.yMax >= bottom;
            }).ToArray<Collider2D>();
        }
    }
}
