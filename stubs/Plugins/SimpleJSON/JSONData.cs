// Stand-in for SimpleJSON's JSONData: a single JSON value (string, number, true, false or null) kept as its text.

namespace SimpleJSON
{
	public class JSONData : JSONNode
	{
		readonly string text;
		readonly bool isString;

		internal JSONData(string text, bool isString)
		{
			this.text = text;
			this.isString = isString;
		}

		public override string Value
		{
			get { return text; }
		}

		// JSON text: a string in quotes.
		public override string ToString()
		{
			return isString ? Quote(text) : text;
		}
	}
}
