using System;
using System.IO;
using QuaneniaSoftware.ComponentModel;
using System.Collections;
using System.Security;
using System.Security.Cryptography;
using System.Xml;

namespace Code.Resolution {
	/// <summary>
	/// Represents a reader providing access to the metadata cache.
	/// </summary>
	internal class CacheFile : DisposableObject {
		// The number of recently read entries that are kept in memory.
		internal const int MaxRecentEntries = 30;

		private string cacheFilePath;         // The file path to the cache file

		private CacheIndexEntry[] lookups;       // Encapsulated index lookup array
		private BinaryReader reader;          // Encapsulated stream
		private ArrayList entryValueCache = new ArrayList();   // Encapsulated entry value cache

		/// <summary>
		/// Initializes a new instance of the CacheFile class.
		/// </summary>
		/// <param name="cacheFilePath">The file path to the cache file.</param>
		public CacheFile(string cacheFilePath) {
			// Save parameters
			this.cacheFilePath = cacheFilePath;
		}

		/// <summary>
		/// Initializes a new instance of the CacheFile class.
		/// </summary>
		/// <param name="cacheFilePath">The file path to the cache file.</param>
		/// <param name="lookups">An array of CacheIndexEntry instances.</param>
		/// <param name="reader">The BinaryReader to use.</param>
		public CacheFile(string cacheFilePath, CacheIndexEntry[] lookups, BinaryReader reader) {
			// Save parameters
			this.lookups = lookups;
			this.reader = reader;
		}

		/// <summary>
		/// Retrieves the raw XML for the specified node ID.
		/// </summary>
		/// <param name="nodeID">The ID of the node to retrieve.</param>
		/// <returns>The raw XML for the specified node ID.</returns>
		/// <remarks>If the specified node ID is not found, <see langword="null"/> is returned.</remarks>
		internal string LookUpValue(string nodeID) {
			// Check for the value in the recently read entries
			for (int cacheIndex = this.entryValueCache.Count - 1; cacheIndex >= 0; cacheIndex--) {
				if (((CacheEntry)this.entryValueCache[cacheIndex]).Key == nodeID)
					return ((CacheEntry)this.entryValueCache[cacheIndex]).Value;
			}

			if ((this.lookups != null) && (this.reader != null)) {
				// Gets the value from the current cache
				int hash = GetStableHash(nodeID);

				// Loop through matching hash codes
				int index = Array.BinarySearch(this.lookups, new CacheIndexEntry(hash, 0));
				if (index < 0)
					return null;

				while ((index > 0) && (this.lookups[index - 1].Hash == hash))
					index--;

				while ((index < this.lookups.Length) && (this.lookups[index].Hash == hash)) {
					// Seek to cached offset
					this.reader.BaseStream.Position = this.lookups[index].Offset;

					// Check for ID match
					if (nodeID == this.reader.ReadString()) {
						CacheEntry entry = new CacheEntry(nodeID, this.reader.ReadString());
						this.entryValueCache.Add(entry);
						if (this.entryValueCache.Count > MaxRecentEntries)
							this.entryValueCache.RemoveAt(0);
						return entry.Value;
					}

					// Increment the search index
					index++;
				}

				return null;
			}

			if ((this.cacheFilePath != null) && (System.IO.Path.GetExtension(this.cacheFilePath).ToLower() == ".xml")) {
				if (File.Exists(this.cacheFilePath)) {
					// Load the document
					XmlDocument xmlDocument = new XmlDocument();
					xmlDocument.XmlResolver = null;
					xmlDocument.Load(this.cacheFilePath);
	
					// Find the node
					XmlNode metadataComponentNode = xmlDocument.SelectSingleNode(string.Format("/MetadataCache/MetadataComponent[@ID = '{0}']", nodeID));
					return ((metadataComponentNode != null) ? metadataComponentNode.InnerXml : null);
				}
			}
			
			return null;
		}

		/// <summary>
		/// Returns a hash of the characters of a string that is the same in every process, as the hashes stored in a cache file must be.
		/// </summary>
		/// <param name="value">The string to hash.</param>
		/// <returns>The hash.</returns>
		private static int GetStableHash(string value) {
			int hash = 5381;
			for (int index = 0; index < value.Length; index++)
				hash = unchecked((hash * 33) ^ value[index]);
			return hash;
		}

		/// <summary>
		/// Opens and returns a new CacheFile from a file, if possible.
		/// </summary>
		/// <param name="assemblyLastWriteTimeUtc">The DateTime representing when the assembly was last written to in UTC.</param>
		/// <param name="cacheFilePath">The file path to the cache file.</param>
		/// <returns>The new CacheFile; otherwise, <see langword="null"/> if cache is in a bad state.</returns>
		internal static CacheFile OpenIndex(DateTime assemblyLastWriteTimeUtc, string cacheFilePath) {
			if (File.Exists(cacheFilePath) == false)
				return null;

			// Open a stream to the index portion of the file
			FileStream stream = new FileStream(cacheFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
			BinaryReader reader = new BinaryReader(stream);

			try {
				// Check hard versioning
				if (reader.ReadInt32() != 62) {
					stream.Close();
					return null;
				}

				// Check library version
				if (reader.ReadInt32() != CacheFormat.PROCESSOR_VERSION) {
					stream.Close();
					return null;
				}

				// Check last write timestamp
				if (reader.ReadInt64() != assemblyLastWriteTimeUtc.Ticks) {
					stream.Close();
					return null;
				}

				// Ignore assembly file path
				reader.ReadString();

				// Ignore assembly file length
				reader.ReadInt64();

				int lookupValuesOffset = reader.ReadInt32();
				int lookupCount = reader.ReadInt32();

				// Seek to lookup list
				stream.Position = lookupValuesOffset;

				// Read entire lookup list
				CacheIndexEntry[] lookups = new CacheIndexEntry[lookupCount];
			
				for (int index = 0; index < lookups.Length; index++) {
					lookups[index] = new CacheIndexEntry(
						reader.ReadInt32(),		// hash
						reader.ReadInt32()		// offset
					);
				}

				// Return the new CacheFile instance that keeps the reader open
				return new CacheFile(cacheFilePath, lookups, reader);
			}
			catch (IOException) {
				// A truncated or corrupt file is no index: close it, so that it can be rebuilt
				stream.Close();
				return null;
			}
		}

		/// <summary>
		/// Reads and returns the header information from a file, if possible.
		/// </summary>
		/// <param name="cacheFilePath">The file path to the cache file.</param>
		/// <returns>The header information; otherwise, <see langword="null"/> if the file does not exist.</returns>
		internal static CacheFileHeader ReadHeader(string cacheFilePath) {
			if (File.Exists(cacheFilePath) == false)
				return null;

			// Open a stream to the cache file
			using (FileStream stream = new FileStream(cacheFilePath, FileMode.Open, FileAccess.Read, FileShare.Read)) {
				// Create a binary reader over the stream
				using (BinaryReader reader = new BinaryReader(stream)) {
					CacheFileHeader header = new CacheFileHeader();

					// Read hard versioning
					header.FormatVersion = reader.ReadInt32();

					// Read library version
					header.LibraryVersion = reader.ReadInt32();

					// Read last write timestamp
					header.SourceTimestamp = reader.ReadInt64();

					// Read assembly file path
					header.SourcePath = reader.ReadString();

					// Read assembly file length
					header.SourceLength = reader.ReadInt64();

					return header;
				}
			}
		}
		
		/// <summary>
		/// Creates a new cache file from a metadata XML file.
		/// </summary>
		/// <param name="sourceFilePath">The file path to the metadata XML file.</param>
		/// <param name="assemblyLastWriteTimeUtc">The DateTime representing when the assembly was last written to in UTC.</param>
		/// <param name="assemblyFileLength">The assembly file length.</param>
		/// <param name="cacheFilePath">The file path to the cache file.</param>
		/// <returns>
		/// The new CacheFile instance.
		/// </returns>
		internal static CacheFile CreateCacheFile(string sourceFilePath, DateTime assemblyLastWriteTimeUtc, long assemblyFileLength, string cacheFilePath) {
			// Create an array list of entry values
			ArrayList entryValues = new ArrayList();

			// Setup a new lookup array list
			ArrayList arraylookups = new ArrayList();

			// Get entries from metadata cache xml
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			xmlDocument.Load(sourceFilePath);
			XmlNodeList xmlNodeList = xmlDocument.SelectNodes("MetadataCache/MetadataComponent");
			
			// Loop through all nodes
			foreach (XmlNode xmlNode in xmlNodeList) {
				XmlAttribute xmlAttribute = xmlNode.Attributes["ID"];
				
				if (xmlAttribute != null) {
					string xmlInnerText = xmlNode.InnerXml;
				
					if (xmlInnerText != null)
						entryValues.Add(new CacheEntry(xmlAttribute.InnerText, xmlInnerText));
				}
			}

			// Ensure the target folder exists
			if (!Directory.Exists(Path.GetDirectoryName(cacheFilePath)))
				Directory.CreateDirectory(Path.GetDirectoryName(cacheFilePath));

			// Write slot entry file format structure
			using (FileStream stream = new FileStream(cacheFilePath, FileMode.Create, FileAccess.Write, FileShare.None)) {
				using (BinaryWriter writer = new BinaryWriter(stream)) {
					// Write header
					writer.Write(62);
					writer.Write(CacheFormat.PROCESSOR_VERSION);
					writer.Write(assemblyLastWriteTimeUtc.Ticks);
					writer.Write(sourceFilePath);
					writer.Write(assemblyFileLength);

					// Write remaining placeholders
					int lookupValuesOffsetOffset = (int)stream.Position;
					writer.Write((int)0);						// Dummy lookup values offset

					// Write lookups

					writer.Write(entryValues.Count);

					foreach (CacheEntry entryValueCacheInstance in entryValues) {
						arraylookups.Add(new CacheIndexEntry(GetStableHash(entryValueCacheInstance.Key), (int)stream.Position));
						writer.Write(entryValueCacheInstance.Key);
						writer.Write(entryValueCacheInstance.Value);
					}

					// Write lookup index
					arraylookups.Sort();
					int lookupValuesOffset = (int)stream.Position;
					foreach (CacheIndexEntry lookup in arraylookups) {
						writer.Write(lookup.Hash);
						writer.Write(lookup.Offset);
					}

					// Seek back to lookup values offset placeholder
					stream.Position = lookupValuesOffsetOffset;
					writer.Write(lookupValuesOffset);
				}
			}
			
			if (File.Exists(cacheFilePath))
				return CacheFile.OpenIndex(assemblyLastWriteTimeUtc, cacheFilePath);

			return null;
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="CacheFile"/> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing"><see langword="true"/> to release both managed and unmanaged resources; <see langword="false"/> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (this.reader != null) {
					this.reader.Close();
					this.reader = null;
				}

				this.lookups = null;
				this.cacheFilePath = null;
				this.entryValueCache = null;
			}
		}
		
		// Nested class that holds a node ID and its raw XML
		internal class CacheEntry {
			internal string Key;
			internal string Value;
		
			public CacheEntry(string key, string value) {
				this.Key = key;
				this.Value = value;
			}
		}
		
		// Nested class that implements the metadata cache file format header
		internal class CacheFileHeader {
			internal int FormatVersion;				// Cache file format version
			internal int LibraryVersion;
			internal long SourceTimestamp;			// The last write time for the assembly
			internal string SourcePath;				// The path to the assembly file
			internal long SourceLength;				// The size of the assembly in bytes

			public CacheFileHeader() {
			}

			/// <summary>
			/// Returns whether the header information matches the current format and the file it was created from.
			/// </summary>
			/// <returns>Whether the cache file is up to date.</returns>
			internal bool IsUpToDate() {
				// Check hard versioning
				if (this.FormatVersion != 62)
					return false;

				// Check library version
				if (this.LibraryVersion != CacheFormat.PROCESSOR_VERSION)
					return false;

				if (!File.Exists(this.SourcePath))
					return false;

				FileInfo fileInfo = new FileInfo(this.SourcePath);

				// Check file length
				if (this.SourceLength != fileInfo.Length)
					return false;

				// Check last write timestamp
				if (this.SourceTimestamp != fileInfo.LastWriteTimeUtc.Ticks)
					return false;

				return true;
			}
		}

		// Nested class that implements a sorted lookup
		internal struct CacheIndexEntry : IComparable {
			internal int Hash;		// The hash code of the name of the node we are looking for
			internal int Offset;	// The absolute offset to the node within the file cache

			// The constructor
			public CacheIndexEntry(int hash, int offset) {
				// Save parameters
				this.Hash = hash;
				this.Offset = offset;
			}

			// Lookups are sorted by hash
			public int CompareTo(object obj) {
				return this.Hash.CompareTo(((CacheIndexEntry)obj).Hash);
			}
		}
	}
}
