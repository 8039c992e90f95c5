namespace Mono.Xml
{
	/// <summary>
	/// Default ContentHandler implementation.
	/// </summary>
	internal class DefaultHandler : SmallXmlParser.IContentHandler
	{
		/// <summary>
		/// Called when parsing start.
		/// </summary>
		/// <param name="parser">The calling parser.</param>
		public void OnStartParsing(SmallXmlParser parser)
		{
		}

		/// <summary>
		/// Called when parsing end.
		/// </summary>
		/// <param name="parser">The calling parser.</param>
		public void OnEndParsing(SmallXmlParser parser)
		{
		}

		/// <summary>
		/// Called when start parsing elements.
		/// </summary>
		/// <param name="name">Element name</param>
		/// <param name="attrs">Attributes of the element</param>
		public void OnStartElement(string name, SmallXmlParser.IAttrList attrs)
		{
		}

		/// <summary>
		/// Called when end parsing an element.
		/// </summary>
		/// <param name="name">Element name</param>
		public void OnEndElement(string name)
		{
		}

		/// <summary>
		/// Called when parsed element characters.
		/// </summary>
		/// <param name="s">Text</param>
		public void OnChars(string s)
		{
		}

		/// <summary>
		/// Called when parsed element "whitespace" characters.
		/// </summary>
		/// <param name="s">Ignorable white space</param>
		public void OnIgnorableWhitespace(string s)
		{
		}

		/// <summary>
		/// Called when XML Processing instruction appeared.
		/// </summary>
		/// <param name="name">Name of the ProcInst</param>
		/// <param name="text">Text</param>
		public void OnProcessingInstruction(string name, string text)
		{
		}
	}
}
