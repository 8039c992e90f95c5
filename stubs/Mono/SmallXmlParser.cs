// Stand-in for Mono's Mono.Xml.SmallXmlParser (not on this machine): only the nested interfaces
// that src/Mono/Xml/DefaultHandler.cs implements.
namespace Mono.Xml
{
    public class SmallXmlParser
    {
        public interface IContentHandler
        {
            void OnStartParsing(SmallXmlParser parser);

            void OnEndParsing(SmallXmlParser parser);

            void OnStartElement(string name, IAttrList attrs);

            void OnEndElement(string name);

            void OnChars(string s);

            void OnIgnorableWhitespace(string s);

            void OnProcessingInstruction(string name, string text);
        }

        public interface IAttrList
        {
        }
    }
}
