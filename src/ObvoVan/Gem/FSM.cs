/*
 * Static pass-throughs to global::Gem.FSM, so callers write FSM.ChangeState(name, arg) without
 * holding the machine; arg defaults to null.
 */
namespace ObvoVan.Gem
{
	public static class FSM
	{
		public static State CurrState
		{
			get { return global::Gem.FSM.CurrState; }
		}

		public static void ChangeState(string stateName, object arg = null)
		{
			global::Gem.FSM.ChangeState(stateName, arg);
		}

		public static void ReturnToPreviousState()
		{
			global::Gem.FSM.ReturnToPreviousState();
		}

		public static T GetState<T>() where T : State
		{
			return global::Gem.FSM.GetState<T>();
		}
	}
}
