// A stand-in for the Unity engine's physics, rendering, animation, audio and UI components; not Unity's own code.
// There is no renderer or sound here: textures and sprites are blank placeholders, and nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A sphere around the transform's position.</summary>
    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;

        internal bool Overlaps(Vector3 centre, float otherRadius) => Vector3.Distance(transform.position, centre) <= radius + otherRadius;
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>Only a cast of maxDistance 0 is made here: every live collider that overlaps the sphere.</summary>
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance) =>
            Host.Live<Collider>().Where(c => c.Overlaps(origin, radius)).Select(c => new RaycastHit { collider = c }).ToArray();
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionZ = 8, FreezeRotation = 112
    }

    /// <summary>No gravity and no forces: the bodies stay where the scripts put them.</summary>
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public RigidbodyConstraints constraints;
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Sprite : Object
    {
        public Texture2D texture = new Texture2D();
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public bool flipX;
    }

    public class Camera : Behaviour
    {
        public static Camera main => Host.objects.FirstOrDefault(o => o.CompareTag("MainCamera"))?.GetComponent<Camera>();
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>The trigger set last, which the host reads in place of a played animation.</summary>
        public string lastTrigger;

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;
        public void SetTrigger(string name) => lastTrigger = name;
    }

    public class AudioSource : Behaviour
    {
        public float time;
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }

    public class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Slider : Behaviour
    {
        float sliderValue;
        public float value { get => sliderValue; set => sliderValue = Math.Clamp(value, 0f, 1f); }
    }

    public class Image : Behaviour
    {
        float fill = 1f;
        public Color color = Color.white;
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0f, 1f); }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>A placeholder, so that a script's using of this namespace compiles.</summary>
    public class EventSystem : Behaviour { }
}
