// Stand-in for the Unity engine: AnimationClip, AnimationState, Animation (state only: a played clip runs for its length in Time.time).
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		/// <summary>Length in seconds; a blank clip has 0. Settable by the host.</summary>
		public float length { get; set; }
	}

	public class AnimationState
	{
		internal Animation owner;
		internal bool playing;
		float baseTime, startTime, m_Speed = 1f;
		int startFrame;

		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public float length { get { return clip != null ? clip.length : 0f; } }

		public float speed
		{
			get { return m_Speed; }
			set { Rebase(time); m_Speed = value; }
		}

		/// <summary>While playing, runs from the time set at Play by speed per second of Time.time.</summary>
		public float time
		{
			get { Check(); return playing ? baseTime + (Time.time - startTime) * m_Speed : baseTime; }
			set { Rebase(value); }
		}

		void Rebase(float t) { baseTime = t; startTime = Time.time; }

		internal void Start()
		{
			playing = true;
			startTime = Time.time;
			startFrame = Time.frameCount;
		}

		internal void Stop()
		{
			playing = false;
			baseTime = 0f;
		}

		/// <summary>Ends a finished play: a blank clip on the next frame, otherwise once its time leaves [0, length].</summary>
		internal bool Check()
		{
			if (!playing) return false;
			float len = length;
			bool done;
			if (len <= 0f) done = Time.frameCount != startFrame;
			else
			{
				float t = baseTime + (Time.time - startTime) * m_Speed;
				done = (m_Speed > 0f && t >= len) || (m_Speed < 0f && t <= 0f);
			}
			if (done) Stop();
			return playing;
		}

		internal AnimationState CopyFor(Animation a)
		{
			AnimationState s = (AnimationState)MemberwiseClone();
			s.owner = a;
			return s;
		}
	}

	public class Animation : Behaviour
	{
		List<AnimationState> states = new List<AnimationState>();

		/// <summary>The default clip (Play() plays it); AddClip makes the first added clip the default when none is set.</summary>
		public AnimationClip clip { get; set; }

		// A copy made by Instantiate may still share the original's states: it gets its own.
		List<AnimationState> States()
		{
			if (states.Count > 0 && !ReferenceEquals(states[0].owner, this))
			{
				List<AnimationState> own = new List<AnimationState>();
				foreach (AnimationState s in states) own.Add(s.CopyFor(this));
				states = own;
			}
			return states;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			List<AnimationState> list = States();
			list.RemoveAll(s => s.name == newName);
			list.Add(new AnimationState { owner = this, name = newName, clip = clip });
			if (this.clip == null) this.clip = clip;
		}

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in States()) if (s.name == name) return s;
				return null;
			}
		}

		public bool isPlaying
		{
			get
			{
				bool any = false;
				foreach (AnimationState s in States()) if (s.Check()) any = true;
				return any;
			}
		}

		public bool Play()
		{
			if (clip == null) return false;
			foreach (AnimationState s in States()) if (s.clip == clip) return Play(s.name);
			AddClip(clip, clip.name);
			return Play(clip.name);
		}

		/// <summary>Plays the named state from its current time and stops the others; false if there is none.</summary>
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null) return false;
			foreach (AnimationState s in States()) if (s != state) s.Stop();
			if (!state.Check()) state.Start();
			return true;
		}

		public void Stop(string name)
		{
			AnimationState state = this[name];
			if (state != null) state.Stop();
		}
	}
}
