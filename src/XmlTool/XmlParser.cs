namespace XmlTool
{
	/// <summary>
	/// Parses an XML text and hands out its root element.
	/// </summary>
	public class XmlParser
	{
		private System.Xml.XmlDocument m_Document = new System.Xml.XmlDocument();

		public void Parse(string i_Text)
		{
			m_Document.LoadXml(i_Text);
		}

		public XmlNode GetRoot()
		{
			return new XmlNode(m_Document.DocumentElement);
		}
	}
}
