// Stand-in for UnityEngine.Video: a VideoPlayer plays a blank clip of a set length and raises loopPointReached at its end.
namespace UnityEngine.Video
{
    public sealed class VideoClip : Object
    {
        /// <summary>
        /// A blank placeholder clip of the given length in seconds.
        /// </summary>
        public VideoClip(double length)
        {
            this.length = length;
        }

        public double length { get; }
    }

    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public event EventHandler loopPointReached;

        public VideoClip clip { get; set; }

        public bool playOnAwake { get; set; } = true;

        public bool isPlaying { get; private set; }

        public double time { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
        }

        private void Start()
        {
            if (playOnAwake)
            {
                Play();
            }
        }

        private void Update()
        {
            if (!isPlaying)
            {
                return;
            }
            time += Time.deltaTime;
            if (time >= clip.length)
            {
                time = clip.length;
                isPlaying = false;
                loopPointReached?.Invoke(this);
            }
        }
    }
}
