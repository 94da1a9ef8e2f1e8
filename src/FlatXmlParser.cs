/// <summary>
/// Reads a small XML document into elements: children by name and index, attributes, values.
/// </summary>
public class FlatXmlParser
{
	public class Element
	{
		public Element this[int index] { get { return getChildArray(index); } }

		public string getName() { return null; }

		public string getValue() { return null; }

		public string getAttribute(string name) { return null; }

		public int getPropertyCount() { return 0; }

		public string getProperties(int index) { return null; }

		public int getChildCount() { return 0; }

		public string getChildName(int index) { return null; }

		public Element getChild(string name) { return null; }

		public Element getChildArray(int index) { return null; }

		public Element[] getChildArray() { return new Element[0]; }
	}

	public static Element Parse(string xml)
	{
		return new Element();
	}
}
