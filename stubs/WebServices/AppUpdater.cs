// Stands in for the vendor's update check, the GetNewVersionInfo operation of appupdater.asmx:
// compares the product and version asked about with DIR/versions.xml.
namespace WebServicesStandIn
{
	using System;
	using System.IO;
	using System.Linq;
	using System.Xml.Linq;

	public class AppUpdater
	{
		/// <summary>
		/// Answers the releases of the product asked about that are newer than the version asked
		/// about, as ProductInfo elements; none gives no result element, which the client reads
		/// as null. A release is a free upgrade from its freeFrom version on.
		/// </summary>
		public static XElement GetNewVersionInfo(XElement call, string data)
		{
			XNamespace ns = Program.Ns;
			string productName = (string)call.Element(ns + "productName");
			string fromVersion = (string)call.Element(ns + "fromVersion");
			Version from = ToVersion(fromVersion);
			XElement[] products = XDocument.Load(Path.Combine(data, "versions.xml")).Root.Elements("product")
				.Where(p => string.Equals((string)p.Attribute("name"), productName, StringComparison.OrdinalIgnoreCase)
					&& ToVersion((string)p.Attribute("version")) > from)
				.Select(p =>
				{
					string freeFrom = (string)p.Attribute("freeFrom");
					bool free = freeFrom != null && from >= ToVersion(freeFrom);
					return new XElement(ns + "ProductInfo",
						new XElement(ns + "ProductName", (string)p.Element("ProductName")),
						new XElement(ns + "ProductDescription", (string)p.Element("ProductDescription")),
						new XElement(ns + "UpdateUrl", (string)p.Element("UpdateUrl")),
						new XElement(ns + "QualifiesForFreeUpgrade", free),
						new XElement(ns + "ReasonIfNotQualified", free ? "" : "Not a free upgrade from version " + fromVersion + "."),
						new XElement(ns + "IsRelated", true));
				}).ToArray();
			return new XElement(ns + "GetNewVersionInfoResponse",
				products.Length == 0 ? null : new XElement(ns + "GetNewVersionInfoResult", products));
		}

		// "3.0" and "3.0.0.0" are the same version.
		private static Version ToVersion(string text)
		{
			Version v = new Version(text);
			return new Version(v.Major, v.Minor, Math.Max(v.Build, 0), Math.Max(v.Revision, 0));
		}
	}
}
