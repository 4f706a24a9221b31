// Stand-in for the Unity engine (UnityEngine): Animator with host-given states, AnimatorStateInfo, StateMachineBehaviour, Animation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		public float normalizedTime, length;
		internal string _name;

		public bool IsName(string name) { return _name == name; }
	}

	public class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public class Animator : Behaviour
	{
		[Serializable]
		class State
		{
			public string Name, Trigger;
			public float Length;
			public StateMachineBehaviour[] Behaviours;
		}

		List<State> _states = new List<State>();
		[NonSerialized] Dictionary<string, bool> _bools = new Dictionary<string, bool>();
		[NonSerialized] HashSet<string> _triggers = new HashSet<string>();
		[NonSerialized] State _current;
		[NonSerialized] float _elapsed;

		// Host: SetTrigger(trigger) enters the state; it runs for length seconds of game time, then ends.
		public void AddState(string name, string trigger, float length, params StateMachineBehaviour[] behaviours)
		{
			_states.Add(new State { Name = name, Trigger = trigger, Length = length, Behaviours = behaviours });
		}

		public void SetBool(string name, bool value) { _bools[name] = value; }
		public void SetTrigger(string name) { _triggers.Add(name); }
		public void ResetTrigger(string name) { _triggers.Remove(name); }

		// After Update each frame: a set trigger enters its state, else the current state advances and ends after its length.
		internal void Tick()
		{
			var next = _states.Find(s => _triggers.Contains(s.Trigger));
			if (next != null)
			{
				_triggers.Remove(next.Trigger);
				if (_current != null) Reach(_current, 2);
				_current = next;
				_elapsed = 0;
				Reach(next, 0);
			}
			else if (_current != null)
			{
				var s = _current;
				_elapsed += Time.deltaTime;
				Reach(s, 1);
				if (_elapsed >= s.Length && _current == s)
				{
					_current = null;
					Reach(s, 2);
				}
			}
		}

		void Reach(State s, int what)
		{
			var info = new AnimatorStateInfo { normalizedTime = s.Length > 0 ? _elapsed / s.Length : 1, length = s.Length, _name = s.Name };
			foreach (var b in s.Behaviours)
			{
				try
				{
					if (what == 0) b.OnStateEnter(this, info, 0);
					else if (what == 1) b.OnStateUpdate(this, info, 0);
					else b.OnStateExit(this, info, 0);
				}
				catch (Exception e)
				{
					Debug.LogError(e.ToString());
				}
			}
		}
	}

	public sealed class AnimationState
	{
		public float speed = 1, time;
		public float length { get { return 0; } }
	}

	// Plays named clips; clips have no length here, so one is over as soon as it is played.
	public class Animation : Behaviour
	{
		[NonSerialized] Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!_states.TryGetValue(name, out s)) _states[name] = s = new AnimationState();
				return s;
			}
		}

		public bool Play(string animation)
		{
			return true;
		}
	}
}
