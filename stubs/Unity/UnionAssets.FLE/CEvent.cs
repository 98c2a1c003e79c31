// Stand-in for the UnionAssets plug-in's event object, CEvent: it carries the event's data.
namespace UnionAssets.FLE
{
	public class CEvent
	{
		public object Data;
	}
}
