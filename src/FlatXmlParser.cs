using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Reads a small XML document into elements: children by name and index, attributes, values. An
/// element's properties are its child elements read as name and value pairs.
/// </summary>
public class FlatXmlParser
{
	public class Element
	{
		private string mName;
		private string mValue;
		private Dictionary<string, string> mAttributes = new Dictionary<string, string>();
		private List<Element> mChildren = new List<Element>();

		internal Element(XmlElement node)
		{
			mName = node.Name;
			mValue = node.InnerText.Trim();
			foreach (XmlAttribute attribute in node.Attributes)
				mAttributes[attribute.Name] = attribute.Value;
			foreach (XmlNode child in node.ChildNodes)
				if (child is XmlElement)
					mChildren.Add(new Element((XmlElement)child));
		}

		/// <summary>
		/// The property at the index: the child element there.
		/// </summary>
		public Element this[int index] { get { return getChildArray(index); } }

		public string getName() { return mName; }

		public string getValue() { return mValue; }

		/// <summary>
		/// The attribute's value; null where the element has none of that name.
		/// </summary>
		public string getAttribute(string name)
		{
			string value;
			return mAttributes.TryGetValue(name, out value) ? value : null;
		}

		public int getPropertyCount() { return mChildren.Count; }

		public string getProperties(int index) { return mChildren[index].mName; }

		public int getChildCount() { return mChildren.Count; }

		public string getChildName(int index) { return mChildren[index].mName; }

		/// <summary>
		/// The first child of that name; null where there is none.
		/// </summary>
		public Element getChild(string name) { return mChildren.Find(c => c.mName == name); }

		public Element getChildArray(int index) { return index < mChildren.Count ? mChildren[index] : null; }

		public Element[] getChildArray() { return mChildren.ToArray(); }
	}

	/// <summary>
	/// The document's root element.
	/// </summary>
	public static Element Parse(string xml)
	{
		XmlDocument document = new XmlDocument();
		document.LoadXml(xml);
		return new Element(document.DocumentElement);
	}
}
