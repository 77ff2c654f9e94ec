// Stand-in for SimpleJSON's JSONClass: a JSON object, its values read by key.
using System.Collections.Generic;

namespace SimpleJSON
{
	public class JSONClass : JSONNode
	{
		readonly List<KeyValuePair<string, JSONNode>> members = new List<KeyValuePair<string, JSONNode>>();

		internal void Add(string key, JSONNode value)
		{
			members.Add(new KeyValuePair<string, JSONNode>(key, value));
		}

		public override JSONNode this[string aKey]
		{
			get
			{
				// The last of repeated keys wins, as in SimpleJSON.
				for (int i = members.Count - 1; i >= 0; i--)
				{
					if (members[i].Key == aKey)
					{
						return members[i].Value;
					}
				}
				return new JSONNode();
			}
		}

		public override int Count
		{
			get { return members.Count; }
		}

		public override string Value
		{
			get { return ""; }
		}
	}
}
