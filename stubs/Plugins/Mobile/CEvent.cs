// Stand-in for the mobile plug-ins' UnionAssets.FLE.CEvent: an event passed to listeners, with its data.
namespace UnionAssets.FLE
{
	public class CEvent
	{
		public object data;
	}
}
