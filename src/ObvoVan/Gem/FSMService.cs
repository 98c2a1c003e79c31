/*
 * ChangeState queues each request and drains the queue in order. Each step ends the current state,
 * prepares the next one, signals listeners, and then begins it. Update is skipped while a change
 * runs, and ReturnToPreviousState goes through the same queue.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObvoVan.Gem
{
	/// <summary>
	/// The finite-state machine held as Gem.FSM: states by name, one current at a time. A change
	/// asked for while another is under way (from a Begin, an End or a state-changed handler) runs
	/// after it.
	/// </summary>
	public class FSMService
	{
		private readonly Dictionary<string, State> m_states = new Dictionary<string, State>();
		private readonly Queue<KeyValuePair<string, object>> m_changes = new Queue<KeyValuePair<string, object>>();
		private bool m_isChanging;

		public event SignalOnStateChangedHandler SignalOnStateChanged;

		public State CurrState { get; private set; }

		public State PrevState { get; private set; }

		public void AddState(State state)
		{
			// Keyed by state.Name, so adding a second state with the same name replaces the first.
			m_states[state.Name] = state;
		}

		public T GetState<T>() where T : State
		{
			// Returns the first state of type T in the dictionary's order, or null when there is
			// none; a subclass of T also matches.
			foreach (State state in m_states.Values)
			{
				if (state is T)
				{
					return (T)state;
				}
			}
			return null;
		}

		public void ChangeState(string stateName, object arg = null)
		{
			m_changes.Enqueue(new KeyValuePair<string, object>(stateName, arg));
			if (m_isChanging)
			{
				return;
			}
			// For example, if A's Begin asks for B, B is queued and the call returns, and B runs
			// once A.Begin is done. If a state throws, the finally clears the flag; changes still
			// queued stay and run at the next ChangeState, ahead of the new one.
			m_isChanging = true;
			try
			{
				while (m_changes.Count > 0)
				{
					KeyValuePair<string, object> change = m_changes.Dequeue();
					_changeState(change.Key, change.Value);
				}
			}
			finally
			{
				m_isChanging = false;
			}
		}

		public void ReturnToPreviousState()
		{
			if (PrevState != null)
			{
				// Passes a null arg. The change makes the current state the previous one, so from
				// B with A as previous, two calls go to A and then back to B.
				ChangeState(PrevState.Name);
			}
		}

		public void Update()
		{
			if (CurrState != null && !m_isChanging)
			{
				CurrState.Update();
			}
		}

		public void Destroy()
		{
			if (CurrState != null)
			{
				CurrState.End();
			}
			foreach (State state in m_states.Values)
			{
				state.Destroy();
			}
			m_states.Clear();
			SignalOnStateChanged = null;
			CurrState = null;
			PrevState = null;
		}

		private void _changeState(string stateName, object arg)
		{
			State next;
			// An unknown name is logged and ignored, and the current state stays.
			if (!m_states.TryGetValue(stateName, out next))
			{
				Debug.LogError("[FSM] no state named '" + stateName + "'");
				return;
			}
			Debug.Log("[FSM] " + (CurrState != null ? CurrState.Name : "none") + " -> " + stateName);
			if (CurrState != null)
			{
				CurrState.End();
			}
			PrevState = CurrState;
			CurrState = next;
			// Listeners of SignalOnStateChanged see the new state prepared but not yet begun.
			next.Prepare();
			if (SignalOnStateChanged != null)
			{
				SignalOnStateChanged(PrevState, CurrState);
			}
			next.Begin(arg);
		}

		public delegate void SignalOnStateChangedHandler(State prev, State curr);
	}
}
