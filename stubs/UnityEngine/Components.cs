// Stand-in for Unity components (UnityEngine.CanvasGroup, Animator, Animation, AudioSource, Renderer, SpriteRenderer, Camera, GUIText): plain state holders.
using System.Linq;

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
    }

    public enum AnimatorUpdateMode { UnscaledTime = 2 }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) { return name == state; }
    }

    public struct AnimatorClipInfo { public AnimationClip clip { get; internal set; } }

    public class AnimationClip : Object { }
    public class Animation : Behaviour { }

    /// <summary>No clips: the current state is the last played state or trigger; its normalizedTime grows 1 per second.</summary>
    public class Animator : Behaviour
    {
        string state = "";
        float time;
        public AnimatorUpdateMode updateMode;

        public void Play(string stateName, int layer, float normalizedTime) { state = stateName; time = normalizedTime; }
        /// <summary>
        /// Jumps straight to a state named after the trigger, from time 0; Unity only sets the
        /// parameter and leaves transitions to the controller.
        /// </summary>
        public void SetTrigger(string name) { Play(name, 0, 0f); }
        /// <summary>
        /// Does nothing; Unity clears a trigger that has not been consumed.
        /// </summary>
        public void ResetTrigger(string name) { }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state, normalizedTime = time }; }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            // Always one clip, named after the state; Unity gives the state's own clips.
            return new[] { new AnimatorClipInfo { clip = new AnimationClip { name = state } } };
        }
        protected internal override void EngineFrame()
        {
            time += updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
        }
    }

    /// <summary>Makes no sound; keeps what is set and whether Play is in effect.</summary>
    public class AudioSource : Behaviour
    {
        bool playing, paused;
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        public bool isPlaying { get { return playing && !paused && clip != null; } }
        public void Play() { playing = true; paused = false; }
        public void Stop() { playing = paused = false; }
        public void Pause() { paused = true; }
        public void UnPause() { paused = false; }
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Renderer : Component { public int sortingOrder; }
    public class SpriteRenderer : Renderer { public Sprite sprite; }

    public class GUIText : Behaviour { public string text = ""; }

    /// <summary>Screen coordinates are world units around the camera's position.</summary>
    public class Camera : Behaviour
    {
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + position.x, p.y + position.y, p.z + position.z);
        }
    }
}
