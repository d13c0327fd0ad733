// Stand-in-only (no Unity counterpart): the sounds the game asked to hear, since no sound is made. Every clip started by
// AudioSource.Play, PlayDelayed, PlayScheduled, PlayOneShot or AudioSource.PlayClipAtPoint since the last Runner.Reset,
// in order.
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
    public static class AudioLog
    {
        static readonly List<AudioClip> clips = new List<AudioClip>();

        static AudioLog()
        {
            Runner.Resetting += clips.Clear;
        }

        public static IReadOnlyList<AudioClip> played
        {
            get { return clips.ToArray(); }
        }

        internal static void Add(AudioClip clip)
        {
            if (clip != null)
            {
                clips.Add(clip);
            }
        }
    }
}
