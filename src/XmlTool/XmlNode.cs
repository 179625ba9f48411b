using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace XmlTool
{
	/// <summary>
	/// One XML element: its child elements, its text and its attributes. Numbers are read in the
	/// invariant culture.
	/// </summary>
	public class XmlNode
	{
		private XmlElement m_Element;

		public XmlNode(XmlElement i_Element)
		{
			m_Element = i_Element;
		}

		public List<XmlNode> GetChildList()
		{
			List<XmlNode> l_Children = new List<XmlNode>();
			foreach (System.Xml.XmlNode l_Child in m_Element.ChildNodes)
			{
				if (l_Child is XmlElement)
				{
					l_Children.Add(new XmlNode((XmlElement)l_Child));
				}
			}
			return l_Children;
		}

		/// <summary>
		/// First child element with this name, or null when there is none.
		/// </summary>
		public XmlNode GetChild(string i_Name)
		{
			XmlElement l_Child = m_Element[i_Name];
			return (l_Child != null) ? new XmlNode(l_Child) : null;
		}

		public string GetElement()
		{
			return m_Element.InnerText;
		}

		public int GetElementAsInt()
		{
			return int.Parse(GetElement(), CultureInfo.InvariantCulture);
		}

		public float GetElementAsFloat()
		{
			return float.Parse(GetElement(), CultureInfo.InvariantCulture);
		}

		public bool GetElementAsBool()
		{
			return bool.Parse(GetElement());
		}

		public int GetAttributeAsInt(string i_Name)
		{
			return int.Parse(m_Element.GetAttribute(i_Name), CultureInfo.InvariantCulture);
		}
	}
}
