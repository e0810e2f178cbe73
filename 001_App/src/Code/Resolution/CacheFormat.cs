using System;

namespace Code.Resolution {

	/// <summary>
	/// Provides the version constants of the metadata cache file format (see <see cref="CacheFile"/>).
	/// </summary>
	internal static class CacheFormat {

		/// <summary>The version of the code that writes and reads the cache files; files of another version are rebuilt.</summary>
		internal const int PROCESSOR_VERSION = 8;
	}
}
