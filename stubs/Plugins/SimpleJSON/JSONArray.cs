// Stand-in for SimpleJSON's JSONArray: a JSON array, its values read by index.
using System.Collections.Generic;

namespace SimpleJSON
{
	public class JSONArray : JSONNode
	{
		readonly List<JSONNode> items = new List<JSONNode>();

		internal void Add(JSONNode item)
		{
			items.Add(item);
		}

		public override JSONNode this[int aIndex]
		{
			get { return (aIndex >= 0 && aIndex < items.Count) ? items[aIndex] : new JSONNode(); }
		}

		public override int Count
		{
			get { return items.Count; }
		}

		public override string Value
		{
			get { return ""; }
		}
	}
}
