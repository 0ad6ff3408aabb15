// Stand-in for the Unity engine: legacy Animation and Animator; they keep what is set and animate nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object { }

	public class AnimationState
	{
		public float normalizedTime { get; set; }
		public float speed { get; set; } = 1f;
		/// <summary>
		/// Always 0 here, whatever the clip; Unity gives the clip's length in seconds.
		/// </summary>
		public float length { get { return 0f; } }
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationClip clip { get; set; }

		public AnimationState this[string name]
		{
			get
			{
				// Any name makes a state here; Unity gives null for a name with no clip.
				if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState();
				return s;
			}
		}

		public bool Play() { return true; }
		public bool Play(string animation) { return true; }
		public void Stop() { }
	}

	public struct AnimatorStateInfo
	{
		public float normalizedTime { get { return 0f; } }
		public int tagHash { get { return 0; } }
		/// <summary>
		/// Both always false here, so no named or tagged state is ever seen.
		/// </summary>
		public bool IsName(string name) { return false; }
		public bool IsTag(string tag) { return false; }
	}

	public struct AnimatorTransitionInfo
	{
		public float normalizedTime { get { return 0f; } }
		public bool IsName(string name) { return false; }
		public bool IsUserName(string name) { return false; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public float speed { get; set; } = 1f;

		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) ? (float)v : 0f; }
		public void SetLayerWeight(int layerIndex, float weight) { }
		public void Play(string stateName) { }
		public void Play(string stateName, int layer) { }
		public void Play(string stateName, int layer, float normalizedTime) { }
		public void CrossFade(string stateName, float transitionDuration, int layer) { }
		public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) { }
		public void ForceStateNormalizedTime(float normalizedTime) { }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
		public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex) { return new AnimatorTransitionInfo(); }
		public bool IsInTransition(int layerIndex) { return false; }
	}
}
