// Stands in for UnityEngine's scene-object components: SpriteRenderer, TextMesh, ParticleSystem, BoxCollider, Collider2D, Collision2D (values only; no drawing, particles or physics, so collisions never fire).
namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool enabled = true;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public void Play() { }

        public void Stop() { }
    }

    public class BoxCollider : Component
    {
        public bool enabled = true;
    }

    public class Collider2D : Behaviour { }

    public class Collision2D { }
}
