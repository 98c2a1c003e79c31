// Stand-in for UnityEngine.WWWForm: only the type of a form handed to a Graph request.
namespace UnityEngine
{
	public class WWWForm
	{
	}
}
