// Stand-in for the rest of the SimpleJSON plug-in (JSONBinaryTag is the game's own): a node over
// the same parse as MiniJSON, with the members the game reads.
using System.Collections.Generic;
using System.Globalization;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON) { return new JSONNode(MiniJSON.Json.Deserialize(aJSON)); }
	}

	public class JSONNode
	{
		readonly object value;
		public JSONNode(object value) { this.value = value; }

		/// <summary>
		/// A missing key gives a node whose Value is empty; that node never equals null, unlike
		/// SimpleJSON's placeholder for a missing key, which does.
		/// </summary>
		public virtual JSONNode this[string aKey]
		{
			get
			{
				Dictionary<string, object> d = value as Dictionary<string, object>;
				object v = null;
				if (d != null) d.TryGetValue(aKey, out v);
				return new JSONNode(v);
			}
		}
		public virtual JSONNode this[int aIndex]
		{
			get
			{
				List<object> l = value as List<object>;
				return new JSONNode(l != null && aIndex >= 0 && aIndex < l.Count ? l[aIndex] : null);
			}
		}
		public virtual int Count
		{
			get
			{
				if (value is List<object>) return ((List<object>)value).Count;
				if (value is Dictionary<string, object>) return ((Dictionary<string, object>)value).Count;
				return 0;
			}
		}
		public virtual string Value
		{
			get { return value == null ? "" : System.Convert.ToString(value, CultureInfo.InvariantCulture); }
		}
		public virtual int AsInt
		{
			get
			{
				double d;
				return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
			}
		}
		public override string ToString() { return Value; }
	}
}
