// Stand-in for the Unity engine's components (not the engine): placeholders for art and sound, GUI elements,
// an orthographic camera, box colliders and a rigidbody that turns about z.
using System;

namespace UnityEngine
{
    // A blank placeholder: only its name.
    public class Texture : Object
    {
        public Texture(string name) { this.name = name; }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
        internal Material Copy() => (Material)MemberwiseClone();
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();

        internal override Component CopyTo(GameObject target)
        {
            var c = (Renderer)base.CopyTo(target);
            c.material = material.Copy();
            return c;
        }
    }

    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text;
    }

    public class GUIElement : Behaviour { }

    public class GUIText : GUIElement
    {
        public string text;
        public Material material = new Material();

        internal override Component CopyTo(GameObject target)
        {
            var c = (GUIText)base.CopyTo(target);
            c.material = material.Copy();
            return c;
        }
    }

    public class GUITexture : GUIElement
    {
        public Texture texture;
        public Rect pixelInset;

        // The transform's position is a fraction of the screen; the pixel inset is added to it.
        public Rect GetScreenRect()
        {
            Vector3 p = transform.position;
            return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
        }

        // Whether the element is enabled does not matter, as in the engine.
        public bool HitTest(Vector3 screenPosition) => GetScreenRect().Holds(screenPosition.x, screenPosition.y);
    }

    // Playing a sound only notes it.
    public class AudioSource : Behaviour
    {
        public void Play() => Player.sounds.Add(name);
        /// <summary>
        /// Stop does nothing in this stub, while Unity's Stop halts the clip that is playing.
        /// </summary>
        public void Stop() { }
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        /// <summary>
        /// The box is tested as axis-aligned and ignores the transform's rotation, unlike a Unity
        /// box collider, which turns with its object.
        /// </summary>
        internal bool Hit(Ray ray, float maxDistance, out float distance)
        {
            Vector3 c = transform.position, s = transform.lossyScale;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { c.x - Math.Abs(size.x * s.x) / 2, c.y - Math.Abs(size.y * s.y) / 2, c.z - Math.Abs(size.z * s.z) / 2 };
            float[] hi = { 2 * c.x - lo[0], 2 * c.y - lo[1], 2 * c.z - lo[2] };
            float near = 0, far = maxDistance;
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) { distance = 0; return false; }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 angularVelocity;
        public float angularDrag = 0.05f;
        public float maxAngularVelocity = 7;
        Vector3 torque;

        // The torque changes the angular velocity at the next physics step.
        public void AddRelativeTorque(Vector3 torque) => this.torque += torque;

        internal void Step(float dt)
        {
            angularVelocity += torque * dt;
            torque = default;
            float m = angularVelocity.magnitude;
            if (m > maxAngularVelocity) angularVelocity = angularVelocity * (maxAngularVelocity / m);
            angularVelocity = angularVelocity * Math.Clamp(1 - angularDrag * dt, 0f, 1f);
            // Only the z part of the angular velocity turns the transform in this stub, whereas a
            // Unity rigidbody turns about all three axes.
            transform.localAngle = Transform.Wrap(transform.localAngle + angularVelocity.z * dt * 180 / (float)Math.PI);
        }

        internal override Component CopyTo(GameObject target)
        {
            var c = (Rigidbody)base.CopyTo(target);
            c.angularVelocity = c.torque = default;
            return c;
        }
    }

    // Orthographic, looking along +z.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => Player.MainCamera();

        float unitsPerPixel => 2 * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * unitsPerPixel,
                c.y + (position.y - Screen.height / 2f) * unitsPerPixel, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) / unitsPerPixel + Screen.width / 2f,
                (position.y - c.y) / unitsPerPixel + Screen.height / 2f, position.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 position) =>
            new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), new Vector3(0, 0, 1));
    }

    public static class Physics
    {
        // Hits the nearest box collider of the level's active objects that holds the ray.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = default;
            bool found = false;
            foreach (var go in Player.ActiveObjects())
                if (go.GetComponent<Collider>() is BoxCollider box && box.Hit(ray, distance, out float t) && (!found || t < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { collider = box, distance = t, point = ray.origin + ray.direction * t };
                    found = true;
                }
            return found;
        }
    }
}
