// Stand-in for the Unity engine: AudioClip, AudioSource (state only, nothing is heard).
namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class AudioClip : Object
	{
		/// <summary>Length in seconds; a blank clip has 0. Settable by the host.</summary>
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		AudioClip m_Clip;
		bool playing;
		float startTime;

		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public AudioRolloffMode rolloffMode { get; set; }
		public float dopplerLevel { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;

		/// <summary>Changing the clip stops the playback, as in Unity.</summary>
		public AudioClip clip
		{
			get { return m_Clip; }
			set { if (!ReferenceEquals(value, m_Clip)) playing = false; m_Clip = value; }
		}

		/// <summary>True from Play until the clip's length has passed (forever when looping); a blank clip ends at once.</summary>
		public bool isPlaying
		{
			get
			{
				if (!playing) return false;
				if (m_Clip == null || m_Clip.length <= 0f || (!loop && Time.time - startTime >= m_Clip.length)) playing = false;
				return playing;
			}
		}

		public void Play()
		{
			if (m_Clip == null) return;
			playing = true;
			startTime = Time.time;
		}

		public void Stop() { playing = false; }
	}
}
