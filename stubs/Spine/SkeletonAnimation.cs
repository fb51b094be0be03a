// Stands in for the Spine runtime's Skeleton and the Spine.Unity SkeletonRenderer, SkeletonAnimation and SkeletonDataAsset.
using UnityEngine;

namespace Spine
{
	public class Skeleton
	{
		string m_skinName;

		internal Skeleton(string skinName)
		{
			m_skinName = skinName;
		}

		public void SetSkin(string skinName)
		{
			m_skinName = skinName;
		}
	}
}

namespace Spine.Unity
{
	// an asset (loaded from "…/skeleton_SkeletonData"); it carries no data here
	public class SkeletonDataAsset : UnityEngine.Object
	{
	}

	public class SkeletonRenderer : MonoBehaviour
	{
		public SkeletonDataAsset skeletonDataAsset;
		public string initialSkinName;

		public Skeleton skeleton { get; protected set; }
	}

	public class SkeletonAnimation : SkeletonRenderer
	{
		public Spine.AnimationState state { get; private set; }

		void Awake()
		{
			Initialize(false);
		}

		// rebuilds the skeleton and a fresh AnimationState (dropping its handlers) unless one exists and overwrite is false
		public void Initialize(bool overwrite)
		{
			if (state != null && !overwrite)
				return;
			skeleton = new Skeleton(initialSkinName);
			state = new Spine.AnimationState();
		}

		void Update()
		{
			if (state != null)
				state.Update(Time.deltaTime);
		}
	}
}
