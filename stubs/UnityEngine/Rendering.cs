// A stand-in for the Unity engine: rendering, UI, sound and video hold state only; nothing is drawn or heard.
using System;

namespace UnityEngine
{
    public class Sprite : Object
    {
        internal Vector2 m_size;

        public Sprite(string name, Vector2 size) { m_name = name; m_size = size; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public string sortingLayerName = "Default";

        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.localScale;
                // Ignores rotation, unlike Unity, whose bounds enclose the rotated sprite.
                return new Bounds(transform.position, new Vector3(sprite.m_size.x * scale.x, sprite.m_size.y * scale.y, 0));
            }
        }
    }

    public class LineRenderer : Component
    {
        internal Vector3[] m_positions = new Vector3[0];

        public int positionCount
        {
            get { return m_positions.Length; }
            set { Array.Resize(ref m_positions, value); }
        }

        public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
    }

    public class Camera : Component
    {
        internal float m_size = 5f;

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float scale = Screen.height / (2 * m_size);
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) * scale + Screen.width / 2f, (position.y - c.y) * scale + Screen.height / 2f, position.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float scale = Screen.height / (2 * m_size);
            Vector3 c = transform.position;
            return new Vector3((position.x - Screen.width / 2f) / scale + c.x, (position.y - Screen.height / 2f) / scale + c.y, position.z + c.z);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 here, whereas Unity reports the actual screen or window size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public class AudioSource : Component
    {
        public bool mute;
        public float volume = 1f;
        public bool isPlaying;

        /// <summary>
        /// Here only the flag is set and nothing clears it; in Unity isPlaying turns false once the
        /// clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class Canvas : Component
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Component
    {
        public delegate void EventHandler(VideoPlayer source);

        public event EventHandler loopPointReached;
        public double length;
        double m_played;
        bool m_ended;

        // There is no video: the clip's length of game time is played.
        void Update()
        {
            m_played += Time.deltaTime;
            if (!m_ended && m_played >= length)
            {
                m_ended = true;
                loopPointReached?.Invoke(this);
            }
        }
    }
}
