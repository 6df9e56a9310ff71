// Stands in for the Unity engine: Animator and the legacy Animation as plain state (states and clocks, no poses).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }
	public enum AvatarIKHint { LeftKnee, RightKnee, LeftElbow, RightElbow }
	public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }
	public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }
	public enum AnimationCullingType { AlwaysAnimate, BasedOnRenderers }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public class AnimationClip : Object
	{
		public float length = 1f, frameRate = 60f;
		public WrapMode wrapMode;
		public bool legacy;
		public void SampleAnimation(GameObject go, float time) { }
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips = new AnimationClip[0];
	}
	public class AnimatorOverrideController : RuntimeAnimatorController
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		readonly Dictionary<string, AnimationClip> map = new Dictionary<string, AnimationClip>();
		public AnimationClip this[string name] { get { AnimationClip c; return map.TryGetValue(name, out c) ? c : null; } set { map[name] = value; } }
	}
	public class Avatar : Object { public bool isValid = true, isHuman = true; }

	public struct AnimatorStateInfo
	{
		internal string state;
		public float normalizedTime, length, speed, speedMultiplier;
		public bool loop;
		public int fullPathHash { get { return Animator.StringToHash("Base Layer." + state); } }
		public int shortNameHash { get { return Animator.StringToHash(state); } }
		public int nameHash { get { return fullPathHash; } }
		public int tagHash { get { return 0; } }
		// Like Unity: the state's own name or its "Layer.Name" path.
		public bool IsName(string name) { return state != null && (name == state || name.EndsWith("." + state)); }
		public bool IsTag(string tag) { return false; }
	}

	public class Animator : Behaviour
	{
		class Layer { public string state; public float t0, at; public float weight; }
		readonly List<Layer> layers = new List<Layer>();
		readonly Dictionary<string, object> pars = new Dictionary<string, object>();
		static readonly Dictionary<int, string> hashes = new Dictionary<int, string>();
		float spd = 1f;
		public RuntimeAnimatorController runtimeAnimatorController;
		public Avatar avatar;
		public bool applyRootMotion, keepAnimatorControllerStateOnDisable, fireEvents = true, logWarnings = true;
		public AnimatorCullingMode cullingMode;
		public AnimatorUpdateMode updateMode;
		public bool isInitialized { get { return true; } }
		public bool hasBoundPlayables { get { return runtimeAnimatorController != null; } }
		public int layerCount { get { return Mathf.Max(1, layers.Count); } }

		public static int StringToHash(string name) { int h = name == null ? 0 : name.GetHashCode(); hashes[h] = name; return h; }

		Layer L(int i)
		{
			if (i < 0) i = 0;
			while (layers.Count <= i) layers.Add(new Layer { weight = layers.Count == 0 ? 1f : 0f, at = Time.time });
			return layers[i];
		}
		float Clock(Layer l) { return updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledTime : Time.time; }
		// The state's normalized time: it advances by deltaTime * speed per second of its clock.
		float Norm(Layer l) { return l.t0 + (Clock(l) - l.at) * spd; }
		public float speed { get { return spd; } set { foreach (var l in layers) { l.t0 = Norm(l); l.at = Clock(l); } spd = value; } }

		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			var l = L(layer);
			bool same = l.state == stateName;
			l.state = stateName;
			if (!float.IsNegativeInfinity(normalizedTime)) l.t0 = normalizedTime;
			else if (!same) l.t0 = 0f;
			else return;
			l.at = Clock(l);
		}
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) { Play(Name(stateNameHash), layer, normalizedTime); }
		public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = float.NegativeInfinity) { Play(stateName, layer, fixedTime); }
		public void CrossFade(string stateName, float normalizedTransitionDuration) { CrossFade(stateName, normalizedTransitionDuration, -1, float.NegativeInfinity); }
		public void CrossFade(string stateName, float normalizedTransitionDuration, int layer) { CrossFade(stateName, normalizedTransitionDuration, layer, float.NegativeInfinity); }
		public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset)
		{
			var l = L(layer);
			l.state = stateName; l.t0 = float.IsNegativeInfinity(normalizedTimeOffset) ? 0f : normalizedTimeOffset; l.at = Clock(l);
		}
		public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity) { CrossFade(Name(stateHashName), normalizedTransitionDuration, layer, normalizedTimeOffset); }
		public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f) { CrossFade(stateName, fixedTransitionDuration, layer, fixedTimeOffset); }
		static string Name(int hash) { string n; return hashes.TryGetValue(hash, out n) ? n : hash.ToString(); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			var l = L(layerIndex);
			return new AnimatorStateInfo { state = l.state, normalizedTime = l.state == null ? 0f : Norm(l), length = 1f, speed = 1f, speedMultiplier = spd, loop = false };
		}
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
		public bool IsInTransition(int layerIndex) { return false; }
		public bool HasState(int layerIndex, int stateID) { return true; }

		public void SetLayerWeight(int layerIndex, float weight) { L(layerIndex).weight = weight; }
		public float GetLayerWeight(int layerIndex) { return L(layerIndex).weight; }
		public int GetLayerIndex(string layerName) { return -1; }

		T Get<T>(string name) { object v; return pars.TryGetValue(name, out v) && v is T ? (T)v : default(T); }
		public void SetTrigger(string name) { pars[name] = true; }
		public void SetTrigger(int id) { SetTrigger(Name(id)); }
		public void ResetTrigger(string name) { pars[name] = false; }
		public void ResetTrigger(int id) { ResetTrigger(Name(id)); }
		public void SetBool(string name, bool value) { pars[name] = value; }
		public void SetBool(int id, bool value) { SetBool(Name(id), value); }
		public bool GetBool(string name) { return Get<bool>(name); }
		public bool GetBool(int id) { return GetBool(Name(id)); }
		public void SetFloat(string name, float value) { pars[name] = value; }
		public void SetFloat(string name, float value, float dampTime, float deltaTime) { pars[name] = value; }
		public void SetFloat(int id, float value) { SetFloat(Name(id), value); }
		public float GetFloat(string name) { return Get<float>(name); }
		public float GetFloat(int id) { return GetFloat(Name(id)); }
		public void SetInteger(string name, int value) { pars[name] = value; }
		public void SetInteger(int id, int value) { SetInteger(Name(id), value); }
		public int GetInteger(string name) { return Get<int>(name); }
		public int GetInteger(int id) { return GetInteger(Name(id)); }

		public void Rebind() { layers.Clear(); pars.Clear(); }
		public void Update(float deltaTime) { foreach (var l in layers) l.t0 += deltaTime * spd; }
		public Transform GetBoneTransform(HumanBodyBones humanBoneId) { return null; }

		readonly Dictionary<AvatarIKGoal, Vector3> ikPos = new Dictionary<AvatarIKGoal, Vector3>();
		readonly Dictionary<AvatarIKGoal, float> ikWeight = new Dictionary<AvatarIKGoal, float>();
		public Vector3 lookAtPosition;
		public float lookAtWeight;
		public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { ikPos[goal] = goalPosition; }
		public Vector3 GetIKPosition(AvatarIKGoal goal) { Vector3 v; return ikPos.TryGetValue(goal, out v) ? v : Vector3.zero; }
		public void SetIKPositionWeight(AvatarIKGoal goal, float value) { ikWeight[goal] = value; }
		public float GetIKPositionWeight(AvatarIKGoal goal) { float v; return ikWeight.TryGetValue(goal, out v) ? v : 0f; }
		public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { }
		public void SetIKRotationWeight(AvatarIKGoal goal, float value) { }
		public void SetLookAtPosition(Vector3 lookAtPosition) { this.lookAtPosition = lookAtPosition; }
		public void SetLookAtWeight(float weight) { lookAtWeight = weight; }
		public void SetLookAtWeight(float weight, float bodyWeight, float headWeight = 1f, float eyesWeight = 0f, float clampWeight = 0.5f) { lookAtWeight = weight; }
	}

	public enum HumanBodyBones { Hips = 0, Spine = 7, Chest = 8, Neck = 9, Head = 10, LeftHand = 17, RightHand = 18 }

	public class AnimationState
	{
		internal float t0, at;
		internal bool playing;
		public string name;
		public AnimationClip clip;
		float spd = 1f;
		public float weight = 1f;
		public bool enabled;
		public float speed { get { return spd; } set { t0 = time; at = Time.time; spd = value; } }
		public int layer;
		public WrapMode wrapMode;
		public float length { get { return clip != null ? clip.length : 0f; } }
		// The clock runs while the state plays: deltaTime * speed per second.
		public float time
		{
			get { return playing ? t0 + (Time.time - at) * spd : t0; }
			set { t0 = value; at = Time.time; }
		}
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;
		public bool playAutomatically = true, animatePhysics;
		public WrapMode wrapMode;
		public AnimationCullingType cullingType;
		public Bounds localBounds;

		// A state for a clip name; a name never added gets a state of unknown length on first use.
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState { name = name, clip = clip != null && clip.name == name ? clip : null, wrapMode = wrapMode };
				return s;
			}
		}
		public void AddClip(AnimationClip clip, string newName) { var s = this[newName]; s.clip = clip; }
		public void RemoveClip(string clipName) { states.Remove(clipName); }
		public AnimationClip GetClip(string name) { AnimationState s; return states.TryGetValue(name, out s) ? s.clip : null; }
		public int GetClipCount() { return states.Count; }
		public IEnumerator GetEnumerator() { return new List<AnimationState>(states.Values).GetEnumerator(); }

		bool Running(AnimationState s)
		{
			if (!s.playing) return false;
			if (s.length > 0f && s.wrapMode != WrapMode.Loop && s.wrapMode != WrapMode.PingPong && s.wrapMode != WrapMode.ClampForever && s.time >= s.length) { s.playing = false; s.enabled = false; }
			return s.playing;
		}
		public bool isPlaying { get { foreach (var s in states.Values) if (Running(s)) return true; return false; } }
		public bool IsPlaying(string name) { AnimationState s; return states.TryGetValue(name, out s) && Running(s); }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			var st = this[animation];
			foreach (var s in states.Values) if (s != st && (mode == PlayMode.StopAll || s.layer == st.layer)) { s.playing = false; s.enabled = false; }
			st.playing = true; st.enabled = true; st.time = 0f;
			return true;
		}
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }
		public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f) { var s = this[animation]; s.weight = targetWeight; if (!s.playing) { s.playing = true; s.enabled = true; s.time = 0f; } }
		public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer) { Play(animation, mode); return this[animation]; }
		public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer) { return PlayQueued(animation, queue, mode); }
		public void Stop() { foreach (var s in states.Values) { s.time = 0f; s.playing = false; s.enabled = false; } }
		public void Stop(string name) { AnimationState s; if (states.TryGetValue(name, out s)) { s.time = 0f; s.playing = false; s.enabled = false; } }
		public void Rewind() { foreach (var s in states.Values) s.time = 0f; }
		public void Rewind(string name) { this[name].time = 0f; }
		public void Sample() { }
	}
}
