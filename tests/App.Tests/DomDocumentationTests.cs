/*
 * Checks that documentation for a referenced assembly is read from an XML metadata file in the
 * resolver's cache folder. It also checks that this file is indexed through a CacheFile, rebuilt
 * when the source's write time changes, and that PruneCache deletes records whose files no longer
 * exist. Each test instance gets its own temp folder, created in the constructor and deleted with
 * its contents in Dispose. WriteMetadata fills mscorlib.xml there and sets its write time, which
 * the cache headers compare against. CreateResolver points a resolver at that folder and adds
 * mscorlib under a name built from the folder path.
 */
using System;
using System.IO;
using System.Linq;
using Code.Resolution;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;
using Xunit;

// The project contents are shared by the whole process, and this class adds an mscorlib content of its own: run the classes one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace App.Tests
{
	/// <summary>
	/// Documentation of referenced assemblies from their metadata cache, and the cache file it is read through.
	/// </summary>
	public class DomDocumentationTests : IDisposable
	{
		/// <summary>
		/// xUnit creates a new instance for each test, so the Guid gives every test an empty folder
		/// of its own.
		/// </summary>
		private readonly string cachePath = Path.Combine(Path.GetTempPath(), "DomDocumentationTests-" + Guid.NewGuid().ToString("N"));
		private readonly string metadataPath;

		public DomDocumentationTests()
		{
			Directory.CreateDirectory(cachePath);
			metadataPath = Path.Combine(cachePath, "mscorlib.xml");
		}

		public void Dispose()
		{
			Directory.Delete(cachePath, true);
		}

		private void WriteMetadata(string stringSummary, DateTime lastWriteTimeUtc)
		{
			// Components are keyed by documentation ID: the String type, whose summary contains a
			// see cref, and the one-parameter Substring with a param; the third component has no
			// ID attribute at all.
			File.WriteAllText(metadataPath,
				"<MetadataCache>" +
				"<MetadataComponent ID=\"T:System.String\"><summary>" + stringSummary + " <see cref=\"T:System.Object\"/></summary></MetadataComponent>" +
				"<MetadataComponent ID=\"M:System.String.Substring(System.Int32)\"><summary>Takes a part.</summary><param name=\"startIndex\">Where it starts.</param></MetadataComponent>" +
				"<MetadataComponent><summary>No ID.</summary></MetadataComponent>" +
				"</MetadataCache>");
			// The write time is set explicitly, always in the past, so a test can move it forward
			// and make the recorded time differ.
			File.SetLastWriteTimeUtc(metadataPath, lastWriteTimeUtc);
		}

		/// <summary>A resolver whose mscorlib reference (under a name of its own, so the content is not shared) reads this cache folder.</summary>
		private DotNetProjectResolver CreateResolver()
		{
			DotNetProjectResolver resolver = new DotNetProjectResolver();
			resolver.CachePath = cachePath;
			resolver.AddExternalReference(typeof(object).Assembly, "doc:" + cachePath);
			return resolver;
		}

		[Fact]
		public void DocumentationProvider_ReadsTheMetadataCacheByDocumentationId()
		{
			WriteMetadata("Represents text.", DateTime.UtcNow.AddMinutes(-5));
			using (DotNetProjectResolver resolver = CreateResolver())
			{
				IDomType stringType = resolver.GetType((IDomType)null, null, "System.String", DomBindingFlags.Default);
				// The see cref is turned into an l element whose i attribute keeps the ID and
				// whose text is the full type name.
				Assert.Equal("Represents text. <l i=\"T:System.Object\">System.Object</l>", stringType.DocumentationProvider.GetSummary(resolver));

				// Single picks the one-parameter overload, the one whose M: ID is in the metadata.
				IDomMember substring = resolver.GetMemberOverloads(null, stringType, "Substring", DomBindingFlags.Instance | DomBindingFlags.Public)
					.Single(m => m.Parameters.Length == 1);
				Assert.Equal("Takes a part.", substring.DocumentationProvider.GetSummary(resolver));
				Assert.Equal("Where it starts.", substring.DocumentationProvider.GetParameter(resolver, "startIndex"));

				// Undocumented: an empty provider for a type, none for a member
				IDomType objectType = resolver.GetType((IDomType)null, null, "System.Object", DomBindingFlags.Default);
				Assert.Null(objectType.DocumentationProvider.GetSummary(resolver));
				Assert.Null(resolver.GetMember(null, stringType, "Trim", DomBindingFlags.Instance | DomBindingFlags.Public).DocumentationProvider);
			}
		}

		[Fact]
		public void CacheFile_IsRebuiltWhenTheMetadataFileChanges()
		{
			// The index file sits in the same folder as the metadata file and shares its base
			// name.
			string cacheFilePath = Path.Combine(cachePath, "mscorlib.cache");
			WriteMetadata("Old text.", DateTime.UtcNow.AddMinutes(-10));
			using (DotNetProjectResolver resolver = CreateResolver())
			{
				IDomType stringType = resolver.GetType((IDomType)null, null, "System.String", DomBindingFlags.Default);
				Assert.StartsWith("Old text.", stringType.DocumentationProvider.GetSummary(resolver));
			}
			// The header is read after the resolver is disposed, and it records the metadata file
			// as its source.
			CacheFile.CacheFileHeader header = CacheFile.ReadHeader(cacheFilePath);
			Assert.Equal(metadataPath, header.SourcePath);
			Assert.True(header.IsUpToDate());

			// The new write time is nine minutes later than the recorded one, so the old header is
			// out of date, and the next resolver must rebuild the index to return the new text.
			WriteMetadata("New text.", DateTime.UtcNow.AddMinutes(-1));
			Assert.False(CacheFile.ReadHeader(cacheFilePath).IsUpToDate());
			using (DotNetProjectResolver resolver = CreateResolver())
			{
				IDomType stringType = resolver.GetType((IDomType)null, null, "System.String", DomBindingFlags.Default);
				Assert.StartsWith("New text.", stringType.DocumentationProvider.GetSummary(resolver));
			}
			Assert.True(CacheFile.ReadHeader(cacheFilePath).IsUpToDate());
		}

		[Fact]
		public void PruneCache_DeletesTheRecordsOfFilesThatAreGone()
		{
			using (DotNetProjectResolver resolver = new DotNetProjectResolver())
			{
				// A default resolver's cache folder exists as soon as the resolver is created, and
				// PruneCache is first run on that folder before the test switches to its own.
				Assert.True(Directory.Exists(resolver.CachePath));
				resolver.PruneCache();

				resolver.CachePath = cachePath;
				string liveRecord = Path.Combine(cachePath, "live-assembly.xml");
				string goneRecord = Path.Combine(cachePath, "gone-assembly.xml");
				string goneReference = Path.Combine(cachePath, "gone-projectreference.xml");
				// The live record names mscorlib's real location, while both gone records name
				// files in the temp folder that were never created; one record of each kind, by
				// AssemblyLocation and by Path, is checked.
				File.WriteAllText(liveRecord, "<CachedExternalDeclaration AssemblyLocation=\"" + typeof(object).Assembly.Location + "\"/>");
				File.WriteAllText(goneRecord, "<CachedExternalDeclaration AssemblyLocation=\"" + Path.Combine(cachePath, "gone.dll") + "\"/>");
				File.WriteAllText(goneReference, "<CachedIOFile Path=\"" + Path.Combine(cachePath, "gone.csproj") + "\"/>");
				resolver.PruneCache();
				Assert.True(File.Exists(liveRecord));
				Assert.False(File.Exists(goneRecord));
				Assert.False(File.Exists(goneReference));
			}
		}

		[Fact]
		public void CacheFile_RoundTripsEntriesAndRejectsAnotherTimestamp()
		{
			DateTime sourceTime = DateTime.UtcNow.AddMinutes(-3);
			WriteMetadata("Text.", sourceTime);
			string cacheFilePath = Path.Combine(cachePath, "roundtrip.cache");
			// CreateCacheFile takes the source path, its write time and length, and the index
			// path; a lookup returns the component's inner XML and null for an ID that is not
			// present.
			using (CacheFile cache = CacheFile.CreateCacheFile(metadataPath, sourceTime, new FileInfo(metadataPath).Length, cacheFilePath))
			{
				Assert.Equal("<summary>Takes a part.</summary><param name=\"startIndex\">Where it starts.</param>", cache.LookUpValue("M:System.String.Substring(System.Int32)"));
				Assert.Null(cache.LookUpValue("T:System.Missing"));
			}
			// OpenIndex reopens an existing index when given the same source time; the next line
			// shows that a time one second off yields null instead of the stale index.
			using (CacheFile cache = CacheFile.OpenIndex(sourceTime, cacheFilePath))
				Assert.StartsWith("<summary>Text.", cache.LookUpValue("T:System.String"));
			Assert.Null(CacheFile.OpenIndex(sourceTime.AddSeconds(1), cacheFilePath));
		}
	}
}
