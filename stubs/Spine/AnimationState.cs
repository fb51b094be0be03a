// Stands in for the Spine runtime's AnimationState, TrackEntry and Event: with no skeleton data every animation lasts zero time.
using System.Collections.Generic;

namespace Spine
{
	public class AnimationState
	{
		public delegate void TrackEntryDelegate(TrackEntry trackEntry);
		public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Spine.Event e);

		public event TrackEntryDelegate Complete;
		// never raised: the events are keys in the skeleton data, which is not here
		public event TrackEntryEventDelegate Event;

		List<TrackEntry> m_tracks = new List<TrackEntry>();

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			TrackEntry entry = new TrackEntry(animationName, loop, 0f);
			while (m_tracks.Count <= trackIndex)
				m_tracks.Add(null);
			m_tracks[trackIndex] = entry;
			return entry;
		}

		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			TrackEntry last = trackIndex < m_tracks.Count ? m_tracks[trackIndex] : null;
			if (last == null)
				return SetAnimation(trackIndex, animationName, loop).SetDelay(delay);
			while (last.m_next != null)
				last = last.m_next;
			return last.m_next = new TrackEntry(animationName, loop, delay);
		}

		// Called by SkeletonAnimation each frame. An entry completes on the first update after it
		// starts (and after its delay); a looping one completes on every update. A queued entry
		// follows once the current one has completed.
		internal void Update(float deltaTime)
		{
			for (int i = 0; i < m_tracks.Count; i++)
			{
				TrackEntry entry = m_tracks[i];
				if (entry == null)
					continue;
				if (entry.m_completed && !entry.m_loop)
				{
					if (entry.m_next != null)
						m_tracks[i] = entry.m_next;
					continue;
				}
				if (entry.m_delay > 0f)
				{
					entry.m_delay -= deltaTime;
					if (entry.m_delay > 0f)
						continue;
				}
				entry.m_completed = true;
				if (Complete != null)
					Complete(entry);
				if (entry.m_next != null && m_tracks[i] == entry)
					m_tracks[i] = entry.m_next;
			}
		}
	}

	public class TrackEntry
	{
		internal string m_animationName;
		internal bool m_loop;
		internal float m_delay;
		internal bool m_completed;
		internal TrackEntry m_next;

		internal TrackEntry(string animationName, bool loop, float delay)
		{
			m_animationName = animationName;
			m_loop = loop;
			m_delay = delay;
		}

		internal TrackEntry SetDelay(float delay)
		{
			m_delay = delay;
			return this;
		}
	}

	public class Event
	{
	}
}
