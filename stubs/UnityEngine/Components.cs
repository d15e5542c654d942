// Stand-in for the Unity engine: the built-in components and assets the scripts read and set.
// Nothing is drawn, heard or collided: these keep what is set on them; Rigidbody2D moves its object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        [NonSerialized] internal Renderer m_owner;
        public Color color = Color.white;
        public Shader shader;
        public Texture mainTexture;

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            shader = source.shader;
            mainTexture = source.mainTexture;
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            // Any name yields a shader here, made once and then reused; Unity returns null for an
            // unknown shader.
            if (!s_shaders.TryGetValue(name, out Shader shader)) s_shaders[name] = shader = new Shader { name = name };
            return shader;
        }
    }

    public class Texture : Object { }

    public class Sprite : Object
    {
        public Texture texture = new Texture();
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float pitch = 1f;
        public AudioClip lastClip { get; private set; }

        // This machine has no sound device: the last clip and its pitch are kept.
        public void PlayOneShot(AudioClip clip) { lastClip = clip; }
    }

    public class Renderer : Component
    {
        Material m_material;
        public bool enabled = true;

        // As in Unity, reading the material gives this renderer its own copy.
        public Material material
        {
            get
            {
                if (m_material != null && m_material.m_owner != this)
                    m_material = new Material(m_material) { m_owner = this };
                return m_material;
            }
            set { m_material = value; }
        }

        public Material sharedMaterial { get { return m_material; } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        public float time = 1f;
        /// <summary>
        /// Clear does nothing in this stub; in Unity it removes the trail's points.
        /// </summary>
        public void Clear() { }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
        public void StartPlayback() { }
        public void StopPlayback() { }
    }

    public class ParticleSystem : Component
    {
        public float startSpeed;
        public int particleCount { get; private set; }
        internal MinMaxGradient m_startColor;
        internal float m_duration = 1f;

        public MainModule main { get { return new MainModule(this); } }

        /// <summary>
        /// particleCount only grows on Emit, because particles never die here as they do in Unity.
        /// </summary>
        public void Emit(int count) { particleCount += count; }
        public void Clear() { particleCount = 0; }
        public void Play() { }

        public struct MainModule
        {
            readonly ParticleSystem m_system;
            internal MainModule(ParticleSystem system) { m_system = system; }
            public MinMaxGradient startColor { get { return m_system.m_startColor; } set { m_system.m_startColor = value; } }
            public float duration { get { return m_system.m_duration; } set { m_system.m_duration = value; } }
        }

        public struct MinMaxGradient
        {
            public Color colorMin, colorMax;
            public MinMaxGradient(Color min, Color max) { colorMin = min; colorMax = max; }
        }
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public Color backgroundColor;
        public int pixelWidth = 1080, pixelHeight = 1920;

        public static Camera main
        {
            get
            {
                GameObject[] tagged = GameObject.FindGameObjectsWithTag("MainCamera");
                // Only the first object tagged MainCamera is checked, and its camera is taken even
                // if disabled; Unity gives the first enabled camera so tagged.
                return tagged.Length == 0 ? null : tagged[0].GetComponent<Camera>();
            }
        }

        // The screen's centre is the camera's position; a screen's height spans twice orthographicSize.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // orthographic is ignored: a perspective camera maps as an orthographic one here,
            // unlike Unity.
            float unitsPerPixel = orthographicSize * 2f / pixelHeight;
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x - pixelWidth / 2f) * unitsPerPixel, p.y + (position.y - pixelHeight / 2f) * unitsPerPixel, p.z + position.z);
        }
    }

    public class RectTransform : Component
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta = new Vector2(100, 100);

        // Bottom left, top left, top right, bottom right, about the object's position.
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            // Pivot, rotation and scale are ignored here; Unity's corners account for all of them.
            Vector3 p = transform.position;
            float w = sizeDelta.x / 2f, h = sizeDelta.y / 2f;
            fourCornersArray[0] = p + new Vector3(-w, -h);
            fourCornersArray[1] = p + new Vector3(-w, h);
            fourCornersArray[2] = p + new Vector3(w, h);
            fourCornersArray[3] = p + new Vector3(w, -h);
        }
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public RigidbodyType2D bodyType;
        public float gravityScale = 1f;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        Vector2 m_force;
        float m_torque;

        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        public void AddForce(Vector2 force) { m_force += force; }
        public void AddTorque(float torque) { m_torque += torque; }

        // One physics step: forces and gravity, drag, then the transform moves and turns. No collisions.
        internal void Step(float dt)
        {
            // Kinematic bodies do not move here; in Unity they still move by their velocity,
            // unaffected only by forces and gravity.
            if (bodyType != RigidbodyType2D.Dynamic) return;
            velocity += m_force * (dt / mass) + new Vector2(0, -9.81f * gravityScale * dt);
            angularVelocity += m_torque * dt / mass;
            m_force = Vector2.zero;
            m_torque = 0;
            velocity = velocity * (1f / (1f + drag * dt));
            angularVelocity *= 1f / (1f + angularDrag * dt);
            transform.position += (Vector3)(velocity * dt);
            transform.localEulerAngles += new Vector3(0, 0, angularVelocity * dt);
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D { }

    public class CircleCollider2D : Collider2D { }

    public class Collision2D
    {
        public Collision2D(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; private set; }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }
}
