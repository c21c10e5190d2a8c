// Stand-in for the Unity engine's camera, rendering, audio, animation and web components (Camera,
// SpriteRenderer, Sprite, Texture, AudioSource, Animator, WWW, WWWForm, WaitForSeconds,
// SerializeField): nothing is drawn or played, sounds and animations are printed, and WWW makes real
// HTTP requests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class Camera : Component
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(camera => camera.CompareTag("MainCamera")); }
        }

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float height = orthographicSize * 2;
            var center = transform.position;
            return new Vector3(center.x + (position.x / Screen.width - 0.5f) * height * aspect,
                center.y + (position.y / Screen.height - 0.5f) * height, center.z + position.z);
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public byte[] bytes;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) => Debug.Log("Sound: " + clip.name);
    }

    public class Animator : Component
    {
        public void SetTrigger(string name) => Debug.Log($"{gameObject.name} animates \"{name}\"");
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    /// <summary>
    /// A GET, or with a form a form POST, finished when the constructor returns.
    /// </summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        readonly byte[] bytes;

        public WWW(string url) : this(url, null)
        {
        }

        /// <summary>
        /// Unity's WWW instead runs in the background and is done only once yielded on or once
        /// isDone is true.
        /// </summary>
        public WWW(string url, WWWForm form)
        {
            var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (form != null)
            {
                request.Content = new FormUrlEncodedContent(form.fields);
            }
            using var response = client.Send(request);
            bytes = response.Content.ReadAsByteArrayAsync().Result;
        }

        public string text => Encoding.UTF8.GetString(bytes);
        public Texture2D texture => new Texture2D { bytes = bytes };
    }

    public class WaitForSeconds
    {
        /// <summary>
        /// The seconds are ignored, unlike Unity, where yielding this suspends a coroutine for that
        /// time.
        /// </summary>
        public WaitForSeconds(float seconds)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
