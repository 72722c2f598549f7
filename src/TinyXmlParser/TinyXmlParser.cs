/*
 * Reads XML by string search. LoadXml strips an optional <?xml ... ?> header and cuts top-level
 * nodes off the front one at a time, each parse returning the unparsed rest. A tag's inner text is
 * parsed again, recursively, into child nodes, and attributes are read as name="value" pairs.
 * Closing tags are found by plain search for the first matching "</name>".
 */
using System;

public class TinyXmlParser2 {
}

namespace TinyXmlParser
{
	public class XmlDocument:XmlNode
	{
		/// <summary>
		/// Current nesting depth: raised at each DetectNodeAndGetAttributes entry, lowered by its
		/// caller afterwards.
		/// </summary>
		private int limitDepth;
		
	    public void LoadXml(string xmlString)
	    {
	        // Input must begin with '<', so leading whitespace is rejected before the header is
	        // removed.
	        if(!xmlString.StartsWith("<"))
	        {
	            throw new Exception("Invalid XML input!\n***\n" + xmlString);
	        }

	        xmlString = RemoveXMLHeaderTag(xmlString);

	        // Each pass parses one top-level node; a remainder with nothing to parse returns
	        // empty, ending the loop, and that pass still adds an empty node.
	        while(xmlString.Length>0)
	        {        
	            XmlNode node = new XmlNode();
	            xmlString = DetectNodeAndGetAttributes(xmlString, ref node);
	            limitDepth--;

	            ChildNodes.Add(node);
	        }
	    }
	    
	    private string DetectNodeAndGetAttributes(string xmlString, ref XmlNode node)
	    {
	    	// Counts the nesting depth: each caller takes its call off once it returns. A call at
	    	// depth 1000 returns empty, ending the loop that made it.
	    	if (++limitDepth == 1000) return string.Empty;
	    	
	        // Both searches start at the front, so any text before the first '<' is skipped.
	        int iOpenBracket = xmlString.IndexOf("<");
	        int iCloseBracket = xmlString.IndexOf(">");

	        if(iOpenBracket>-1)
	        {
	        	if(iCloseBracket>iOpenBracket)
	        	{
					// For <a x="1">, wholeTag is a x="1".
					string wholeTag = xmlString.Substring(iOpenBracket + 1, iCloseBracket - iOpenBracket - 1);
	
					//check if it is an xml Header that we do not want to process
					if(wholeTag[0]=='!')
					{
						return xmlString.Substring(iCloseBracket + 1, xmlString.Length - iCloseBracket - 1);
					}
	
					string tagName;
					string attributes;
	
					//check if tag is a self contained tag i.e. with a forward slash at end 
					if(wholeTag[wholeTag.Length-1]=='/')
					{
						// For <img src="a"/>, tagName is img and attributes is src="a", with the
						// slash dropped.
						int iSpace = wholeTag.IndexOf(' ');
						if(iSpace>-1)
						{
						    tagName = wholeTag.Substring(0, iSpace);
						    attributes = wholeTag.Substring(iSpace + 1, wholeTag.Length - iSpace - 2);
						}
						else
						{
						    // With no space, the name is everything before the slash.
						    tagName = wholeTag.Substring(0, wholeTag.Length - 1);
						    attributes = string.Empty;
						}

						node.Name = tagName;
						if(attributes.IndexOf('=')>-1)
						{
						    node.Attributes = GetAttributes(attributes);
						}

						return xmlString.Substring(iCloseBracket + 1, xmlString.Length - iCloseBracket - 1);
					}
	
					//normal tag with open and close tags...need to detect tag and then separate into child or Text

					int iSpace2 = wholeTag.IndexOf(' ');
					if(iSpace2>-1)
					{
						tagName = wholeTag.Substring(0, iSpace2);
						attributes = wholeTag.Substring(iSpace2 + 1, wholeTag.Length - iSpace2 - 1);
					}
					else
					{
						tagName = wholeTag.Substring(0, wholeTag.Length);
						attributes = string.Empty;
					}

					node.Name = tagName;
					if(attributes.IndexOf('=')>-1)
					{
						node.Attributes = GetAttributes(attributes);
					}

					string closeTag = "</" + tagName + ">";
					// The node's text is everything between this tag's '>' and the first "</name>"
					// found in the string.
					int iCloseTag = xmlString.IndexOf(closeTag);
					
					string text = xmlString.Substring(iCloseBracket + 1, iCloseTag - iCloseBracket - 1);
					text = text.Trim();

					// Text holds the trimmed inner content, child tags included.
					node.Text = text;

					// Children are cut from the front of the text until no '<' remains; text after
					// the last child is kept in Text only.
					while(text.IndexOf('<')>-1)
					{
						XmlNode childNode = new XmlNode();
						text = DetectNodeAndGetAttributes(text, ref childNode);
						limitDepth--;

						node.ChildNodes.Add(childNode);
					}
					
					// Whatever follows the close tag goes back to the caller's loop as the next
					// sibling.
					string restOfXML = xmlString.Substring(iCloseTag + closeTag.Length, xmlString.Length - (iCloseTag + closeTag.Length));
					
					return restOfXML;
	        	}
	        }
	
			// Reached when no '<' is left or the first '>' comes before it; empty tells the
			// caller's loop to stop.
			return string.Empty;
		}
	
		/// <summary>
		/// Reads pairs left to right: the name is everything before the next '=', trimmed, and the
		/// value lies between the next two double quotes, after which the string is cut past the
		/// closing quote. For a="1" b="2" it adds a→1 then b→2. It stops when no '=' or opening
		/// quote is left, or the closing quote is missing.
		/// </summary>
		private AttributeCollection GetAttributes(string attrib)
		{
			AttributeCollection attributeCollection = new AttributeCollection();
	
			int iEqual;
			do
			{
				//Get first xx=''
				iEqual = attrib.IndexOf('=');
				if(iEqual>-1)
				{
					int iStartQuote = attrib.IndexOf('"');
					if(iStartQuote>-1)
					{
						int iCloseQuote = attrib.Substring(iStartQuote + 1).IndexOf('"') + iStartQuote + 1;
						if(iCloseQuote>iStartQuote)
						{
							string name = attrib.Substring(0, iEqual);
							name = name.Trim();
							string content = attrib.Substring(iStartQuote + 1, iCloseQuote - iStartQuote - 1);
							attributeCollection.Add(name, content);
							attrib = attrib.Substring(iCloseQuote + 1);
						}
						else break;
					}
					else break;
				}
			}while(iEqual>-1);
	
			return attributeCollection;
		}
	
		private string RemoveXMLHeaderTag(string xmlString)
		{
			// Drops everything up to the first "?>" when a "<?xml" precedes it, then trims; "<?xml
			// version="1.0"?> <a/>" leaves "<a/>".
			int iStart = xmlString.IndexOf("<?xml");
			int iFinish = xmlString.IndexOf("?>");
			if(iStart>-1)
			{
				if(iFinish>iStart)
				{
				    int endOfTag = iFinish + 2;
				    xmlString = xmlString.Substring(endOfTag);
				}
			}
			return xmlString.Trim();
		}
	
	    public override string ToString()
	    {
		// Joins each top-level node's ToString with newlines.
		string[] tags = new string[ChildNodes.Count];
	
		for(int tagIndex=0; tagIndex<ChildNodes.Count; ++tagIndex)
		{
		    tags[tagIndex] = ChildNodes[tagIndex].ToString();
		}
	
		return string.Join("\n", tags);
	    }
	}
	
	/// <summary>
	/// One element: its name, trimmed inner text with child markup included, attributes, and
	/// children in document order.
	/// </summary>
	public class XmlNode
	{
		public string Name=string.Empty;
		public string Text;
		public AttributeCollection Attributes=new AttributeCollection();
		public XmlNodeCollection ChildNodes = new XmlNodeCollection();
	
		/// <summary>
		/// FeedCatalog reads the document's first child as the root of the catalogue.
		/// </summary>
		public XmlNode FirstChild
		{
		    get { return ChildNodes[0]; }
		}
	
		/// <summary>
		/// Returns the first direct child whose Name matches exactly, or null; grandchildren are
		/// not searched.
		/// </summary>
		public XmlNode this[string name]
		{
		    get
		    {
				foreach(XmlNode node in ChildNodes)
				{
				    if(node.Name.Equals(name))
					{
						return node;
					}
				}
				return null;
		    }
		}
	
		public override string ToString()
		{
			return ToString(0);
		}
	
		/// <summary>
		/// Writes depth tabs and the name, then the text on the next line unindented, then each
		/// child one level deeper.
		/// </summary>
		public string ToString(int depth)
		{
		    string tabs = string.Empty;
		    for(int i=0;i<depth;i++)
				tabs += "\t";
	
		    tabs += Name;
		    tabs += "\n" + Text;
	
		    for(int i=0;i<ChildNodes.Count;i++)
		    {
		        tabs += "\n" + ChildNodes[i].ToString(depth +1);
		    }
		    return tabs;
		}
	}
}
