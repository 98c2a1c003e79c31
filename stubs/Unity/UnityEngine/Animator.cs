// Stand-in for UnityEngine.Animator: no animation is played; a trigger set is logged.
namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public void SetTrigger(string name)
		{
			Debug.Log("[Animator] " + this.name + " trigger " + name);
		}
	}
}
