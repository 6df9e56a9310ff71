// Stands in for the Unity engine: Animator and the legacy Animation as plain state (states and clocks, no poses).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

	public class AnimationClip : Object { public float length = 1f; }

	// The controller's clips: a state plays the clip of its own name (1 s when it has none).
	public class RuntimeAnimatorController : Object { public AnimationClip[] animationClips = new AnimationClip[0]; }

	public struct AnimatorStateInfo
	{
		public float normalizedTime;
	}

	// Keeps each layer's current state; its normalizedTime advances by deltaTime * speed / the clip's
	// length per frame of game time since Play (or a trigger). Parameters and IK goals are kept as set.
	public class Animator : Behaviour
	{
		class Layer { public string state; public float t0, at; }
		readonly List<Layer> layers = new List<Layer>();
		readonly Dictionary<string, object> pars = new Dictionary<string, object>();
		readonly Dictionary<AvatarIKGoal, Vector3> ikPos = new Dictionary<AvatarIKGoal, Vector3>();
		readonly Dictionary<AvatarIKGoal, float> ikWeight = new Dictionary<AvatarIKGoal, float>();
		public RuntimeAnimatorController runtimeAnimatorController;
		float lookAtWeight;
		float spd = 1f;

		Layer L(int i)
		{
			if (i < 0) i = 0;
			while (layers.Count <= i) layers.Add(new Layer());
			return layers[i];
		}
		float Norm(Layer l) { return l.t0 + (Time.time - l.at) * spd / Length(l.state); }
		float Length(string state)
		{
			if (runtimeAnimatorController != null)
				foreach (var c in runtimeAnimatorController.animationClips) if (c != null && c.name == state && c.length > 0f) return c.length;
			return 1f;
		}

		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
		// Without a start time, a state already playing goes on and another starts from 0.
		public void Play(string stateName, int layer, float normalizedTime)
		{
			var l = L(layer);
			if (float.IsNegativeInfinity(normalizedTime)) { if (l.state == stateName) return; normalizedTime = 0f; }
			l.state = stateName; l.t0 = normalizedTime; l.at = Time.time;
		}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			var l = L(layerIndex);
			return new AnimatorStateInfo { normalizedTime = l.state == null ? 0f : Norm(l) };
		}
		public void SetLayerWeight(int layerIndex, float weight) { }

		// Each trigger leads to the state of its own name: it starts on layer 0 from 0.
		public void SetTrigger(string name) { pars[name] = true; Play(name, 0, 0f); }
		public void SetBool(string name, bool value) { pars[name] = value; }
		public void SetFloat(string name, float value) { pars[name] = value; }

		public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { ikPos[goal] = goalPosition; }
		public void SetIKPositionWeight(AvatarIKGoal goal, float value) { ikWeight[goal] = value; }
		public void SetLookAtPosition(Vector3 lookAtPosition) { }
		public void SetLookAtWeight(float weight) { lookAtWeight = weight; }
	}

	// The legacy Animation: plays nothing (no poses).
	public class Animation : Behaviour
	{
		public bool Play(string animation) { return true; }
		public void Stop() { }
	}
}
