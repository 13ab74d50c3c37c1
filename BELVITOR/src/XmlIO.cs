/*
 * Static helpers that load XML from a file or document, select nodes with XPath, and read, change,
 * remove or write out node values and attributes. The two file-updating methods load the whole
 * file, change it in memory and save it back over the same path.
 */
using System;
using System.Xml;
using System.IO;

namespace BELVITOR {
	/// <summary>
	/// Utility Class to manage Xml File I/O and data manipulation
	/// </summary>
	public sealed class XmlIO {

		#region de/constructors

		private XmlIO() {
		}

		#endregion

		public static void UpdateSingleXmlValue( string filePath, string XPath, string Value ) {

			XmlDocument XmlDoc = new XmlDocument();
			// A null resolver keeps the parser from fetching external DTDs or entities.
			XmlDoc.XmlResolver = null;

			if( ! File.Exists( filePath ) )
				throw new Exception( "XML File to update does not exist at the specified path: " + filePath );

			Stream FileStream = FileIO.OpenStreamReadWithoutLock( filePath );

			XmlDoc.Load( FileStream );
			// The stream is closed before Save so the same path can be rewritten.
			FileStream.Close();

			if( XmlDoc.DocumentElement != null ) {

				XmlNode n = XmlDoc.DocumentElement.SelectSingleNode( XPath );

				if( n == null )
					throw new Exception( "XML does not contain specified xml node." );

				// Setting Value works only on nodes that hold a value, such as attributes or text;
				// an XPath that selects an element makes this throw InvalidOperationException. A
				// null Value is stored as an empty string.
				n.Value = (Value != null) ? Value : string.Empty;
			}
			XmlDoc.Save( filePath );
		}

		public static int SetSingleXmlAttributeValue( string filePath, string nodePath, string attribute, string newValue, string id, bool remove, LogIO log ) {

			// Returns -1 if the file is missing, on any exception (logged when log is given), or
			// when nodes are selected but none matches id; 0 if nothing is selected; otherwise the
			// count of selected nodes, less one when removing. With 3 selected nodes and one
			// match, an update returns 3 and a remove returns 2.
			int retVal = -1;
			XmlDocument XmlDoc = new XmlDocument();
			XmlDoc.XmlResolver = null;
			try {

				if( ! File.Exists( filePath ) )
					return retVal;

				XmlDoc.LoadXml( FileIO.ReadTextFileWithoutLock( filePath ) );
				if( XmlDoc.DocumentElement != null ) {

					XmlNodeList nodes = XmlDoc.DocumentElement.SelectNodes( nodePath );

					if( nodes == null || nodes.Count <= 0 )
						return 0;

					for( int i = 0; i < nodes.Count; i++ ) {

						XmlNode n = nodes[i];
						XmlAttributeCollection ac = n.Attributes;

						bool found = false;
						// A node matches when any of its attributes, whatever its name, has the id
						// as value; a null or empty id matches every selected node.
						if( ! string.IsNullOrEmpty( id ) ) {
							for( int j = 0; j < ac.Count; j++ ) {
								XmlAttribute a = ac[j];
								if( a.Value == id ) {
									found = true;
								}
							}
						} else {
							found = true; }

						if( found ) {
							if( remove ) {
								nodes[i].ParentNode.RemoveChild( nodes[i] );
								retVal = (nodes.Count - 1);
							} else {
								// If the node lacks the named attribute, att is null and the
								// resulting exception is caught below, giving -1 with no save.
								XmlAttribute att = (XmlAttribute) ac.GetNamedItem( attribute );
								att.Value = newValue;
								retVal = nodes.Count; 
							}
						}
					}
				}

				XmlDoc.Save( filePath );
			}
			catch( Exception exc ) {
				if( log != null ) {log.Write( "XmlIO.SetSingleXmlAttributeValue: " + exc.ToString(), true);}
				retVal = -1;
			}

			return retVal;
		}

		public static string GetXMLNodeValue( XmlNode node ) {

			if( node == null )
				throw new ArgumentNullException( "node" );

			// Only the first child is read: for an element holding text that is the text, while an
			// element whose first child is another element yields null.
			return (node.FirstChild != null) ? node.FirstChild.Value : string.Empty;
		}

		public static string GetXMLAttributeValue( XmlNode oXMLNode, string strAttributname ) {

			string display_title = string.Empty;
			
			if( oXMLNode!= null ) {
				if( oXMLNode.Attributes.GetNamedItem( strAttributname )!= null ) {
					display_title = oXMLNode.Attributes.GetNamedItem( strAttributname ).Value;
				}
			}
			return display_title;
		}


		public static string GetContentAsString( XmlDocument xmlDoc ) {

			if( xmlDoc == null )
				throw new ArgumentNullException( "xmlDoc" );

			StringWriter sw = new StringWriter();
			XmlTextWriter tx = new XmlTextWriter( sw );

			tx.Formatting = Formatting.Indented;
			xmlDoc.WriteTo( tx );
			tx.Flush();

			return sw.ToString();
		}

		public static void AddParam( XmlElement parent, string sName, string sValue ) 
		{
			if( parent == null )
				throw new ArgumentNullException( "parent" );
				
			// The element is created by the parent's own document, since AppendChild accepts only
			// nodes from the same document.
			XmlElement data = parent.OwnerDocument.CreateElement("data");
			data.SetAttribute("name", sName);
			data.SetAttribute("value", sValue);
			parent.AppendChild(data);
		}

		public static string XmlEncode(string input)
		{
			if(string.IsNullOrEmpty(input)) 
				return string.Empty;
			// EncodeName escapes characters not allowed in XML names as _xHHHH_, so "a b" becomes
			// "a_x0020_b".
			return System.Xml.XmlConvert.EncodeName(input);
		}
	}
}
