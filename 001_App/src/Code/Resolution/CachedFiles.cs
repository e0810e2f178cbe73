using System;
using System.IO;
using System.Xml;

namespace Code.Resolution {

	/// <summary>
	/// Represents a cache record (<c>*-assembly.xml</c>) of an external assembly declaration: <c>&lt;CachedExternalDeclaration AssemblyLocation="..."/&gt;</c>.
	/// </summary>
	internal class CachedExternalDeclaration {

		private string assemblyLocation;

		/// <summary>Loads a record.</summary>
		/// <param name="path">The record file.</param>
		internal static CachedExternalDeclaration Load(string path) {
			CachedExternalDeclaration declaration = new CachedExternalDeclaration();
			declaration.assemblyLocation = CachedIOFile.ReadAttribute(path, "AssemblyLocation");
			return declaration;
		}

		/// <summary>Gets the location of the declared assembly.</summary>
		internal string AssemblyLocation {
			get { return assemblyLocation; }
		}

		/// <summary>Gets whether the declared assembly still exists (else the record may be deleted).</summary>
		internal bool IsActive() {
			return (!string.IsNullOrEmpty(assemblyLocation) && File.Exists(assemblyLocation));
		}
	}

	/// <summary>
	/// Represents a cache record (<c>*-projectreference.xml</c>) of a referenced file: <c>&lt;CachedIOFile Path="..."/&gt;</c>.
	/// </summary>
	internal class CachedIOFile {

		private string path;

		/// <summary>Loads a record.</summary>
		/// <param name="recordPath">The record file.</param>
		internal static CachedIOFile Load(string recordPath) {
			CachedIOFile file = new CachedIOFile();
			file.path = ReadAttribute(recordPath, "Path");
			return file;
		}

		/// <summary>Gets the path of the referenced file.</summary>
		internal string Path {
			get { return path; }
		}

		/// <summary>Gets whether the referenced file still exists (else the record may be deleted).</summary>
		internal bool IsActive() {
			return (!string.IsNullOrEmpty(path) && File.Exists(path));
		}

		/// <summary>Reads an attribute of the root element of a record file; <c>null</c> if the file is unreadable.</summary>
		internal static string ReadAttribute(string recordPath, string attributeName) {
			try {
				XmlDocument document = new XmlDocument();
				document.XmlResolver = null;
				document.Load(recordPath);
				XmlAttribute attribute = (document.DocumentElement != null ? document.DocumentElement.Attributes[attributeName] : null);
				return (attribute != null ? attribute.Value : null);
			}
			catch (XmlException) {
				return null;
			}
			catch (IOException) {
				return null;
			}
		}
	}
}
