/*
 * Named collection types for the parser: a list of XmlNode and a string-to-string dictionary.
 */
using System.Collections.Generic;

namespace TinyXmlParser
{
	public class XmlNodeCollection : List<XmlNode>
	{
	}
	
	public class AttributeCollection : Dictionary<string, string>
	{
	}
}
