/*
 * An XmlDocument that, after each Load or LoadXml, finds the root element by its configured name
 * and rewrites every attribute value in that element and its descendants through
 * UnmaskXMLCharacters. The root name defaults to "data" and must be set with SetXMLRootName before
 * loading, since both loaders look it up right after parsing.
 */
using System;
using System.Xml;
using System.Collections;

namespace BELVITOR 
{
	/// <summary>
	/// This wrapper helps manage the issues with deserializing XML from C/C++
	/// </summary>
	public class XMLFromCPlusPlus : XmlDocument
	{

		private string mXMLRootName;

		#region de/constructors

		public XMLFromCPlusPlus() 
		{
			// With a null resolver the parser does not fetch external DTDs or entities while
			// loading.
			XmlResolver = null;
			SetXMLRootName( "data" );
		}

		#endregion

		public void SetXMLRootName( string xmlRoot )
		{
			// Null or empty names are ignored, so the previous root name, initially "data", stays
			// in effect.
			if( String.IsNullOrEmpty( xmlRoot ) )
				return;

			this.mXMLRootName = xmlRoot;
		}

		public override void Load( string filename )
		{
			base.Load( filename );

			// special processing
			XmlNode rootNode = SelectSingleNode( mXMLRootName );
			// SelectSingleNode on the document matches only a top-level element with this name; if
			// the root element is named otherwise, no values are changed.
			if( rootNode != null )
				correctProblemsWithXmlAttributeValues( rootNode, false );
		}

		public override void LoadXml( string xml )
		{
			base.LoadXml( xml );

			// special processing
			XmlNode rootNode = SelectSingleNode( mXMLRootName );
			if( rootNode != null )
				correctProblemsWithXmlAttributeValues( rootNode, false );
		}

		private void correctProblemsWithXmlAttributeValues( XmlNode p, bool mask )
		{
            // Only element nodes carry attributes; text and other child nodes have null here and
            // are only recursed through.
            if (p.Attributes != null)
            {
                XmlAttributeCollection ac = p.Attributes;
                foreach (XmlAttribute a in ac)
                {
                    // The parser has already decoded entities once, so unmasking here undoes a
                    // second layer: a file holding "&amp;lt;b&amp;gt;" is parsed to "&lt;b&gt;"
                    // and stored as "<b>".
                    a.Value = (mask) ? MaskXMLCharacters(a.Value) : UnmaskXMLCharacters(a.Value);
                }
            }

			XmlNodeList nl = p.ChildNodes;
			foreach( XmlNode child in nl ) 
			{
				correctProblemsWithXmlAttributeValues( child, mask );
			}
		}

		public string MaskXMLCharacters(string input)
		{
			Hashtable substitutions = new Hashtable();

			if(input==null || input.Length==0){ 
				return String.Empty;
			}

			substitutions.Add("<","&lt;");			
			substitutions.Add("\"","&quot;");
	
			IDictionaryEnumerator myEnumerator=substitutions.GetEnumerator();
			while (myEnumerator.MoveNext()){               
				// Neither replacement produces the other's key, so enumeration order does not
				// change the result: a<"b becomes a&lt;&quot;b.
				input = input.Replace(myEnumerator.Key.ToString(),myEnumerator.Value.ToString());
			}			
			return input;
		}

		public string UnmaskXMLCharacters(string input)
		{
			Hashtable substitutions = new Hashtable();

			if(input==null || input.Length==0){ 
				return String.Empty;
			}

			substitutions.Add("&amp;","&");
			substitutions.Add("&#34;","\"");
			substitutions.Add("&lt;","<");
			substitutions.Add("&gt;",">");
			substitutions.Add("&quot;","\"");

			// Hashtable enumeration order is unspecified. So a value such as "&amp;lt;" can come
			// out as either "&lt;" or "<", depending on which replacement runs first.
			IDictionaryEnumerator myEnumerator=substitutions.GetEnumerator();
			while (myEnumerator.MoveNext()){               
				input = input.Replace(myEnumerator.Key.ToString(),myEnumerator.Value.ToString());
			}			
			return input;
		}
	}
}
