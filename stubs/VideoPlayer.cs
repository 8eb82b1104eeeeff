// Stand-in for XNA's Video and VideoPlayer, which MonoGame's DesktopGL build does not implement: the
// movie is a few plain frames shown in turn for its length, after which the player is Stopped.
// Only what DemoBase and Game1 call. It is compiled into the game and wins over MonoGame's types.
using System;
using System.Diagnostics;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Media
{
    public sealed class Video
    {
        internal Texture2D[] frames;
        internal TimeSpan length;

        public Video(Texture2D[] frames, TimeSpan length)
        {
            this.frames = frames;
            this.length = length;
        }
    }

    public sealed class VideoPlayer
    {
        Video video;
        Stopwatch clock = new Stopwatch();

        public MediaState State
        {
            get { return video != null && clock.Elapsed < video.length ? MediaState.Playing : MediaState.Stopped; }
        }

        public void Play(Video video)
        {
            this.video = video;
            clock.Restart();
        }

        public void Stop()
        {
            video = null;
            clock.Reset();
        }

        // The frame for the time played so far.
        public Texture2D GetTexture()
        {
            int frame = (int)(clock.Elapsed.Ticks * video.frames.Length / video.length.Ticks);
            return video.frames[Math.Min(frame, video.frames.Length - 1)];
        }
    }
}
