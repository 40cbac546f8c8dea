namespace GML
{
    /// <summary>
    /// Names the GML library reads and writes by.
    /// </summary>
    public static class GML_Constants
    {
        public const string GmlNamespace = "http://www.opengis.net/gml/3.2";
        public const string XsiNamespace = "http://www.w3.org/2001/XMLSchema-instance";
        /// <summary>
        /// The feature members under the collection's root: gml:featureMember, or wfs:member in a
        /// WFS 2.0 answer.
        /// </summary>
        public const string MembersXPath = "*[local-name()='featureMember' or local-name()='member']";
    }
}

namespace GML.Config
{
    /// <summary>
    /// Namespace prefixes that are never stored: the default namespace and the two reserved by XML.
    /// </summary>
    public static class Namespaces
    {
        public static readonly string[] ForbiddenPrefixes = { "", "xml", "xmlns" };
    }
}
