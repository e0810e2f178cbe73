using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom.Implementation;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom {

	/// <summary>
	/// Holds the project contents of referenced assemblies, shared by all resolvers and keyed by reference name.
	/// A content stays while a resolver references it and is released when the last one removes it.
	/// </summary>
	public static class AssemblyCodeRepository {

		private class Entry {
			public ReflectionProjectContent Content;
			public List<DotNetProjectResolver> Owners = new List<DotNetProjectResolver>();
		}

		private static Dictionary<string, Entry> entries = new Dictionary<string, Entry>(StringComparer.Ordinal);

		/// <summary>Adds (or references again) an assembly under a name.</summary>
		/// <param name="assembly">The assembly.</param>
		/// <param name="name">The reference name.</param>
		/// <param name="owner">The resolver that references it.</param>
		public static void Add(Assembly assembly, string name, DotNetProjectResolver owner) {
			if (assembly == null)
				throw new ArgumentNullException("assembly");
			if (name == null)
				name = assembly.FullName;
			lock (entries) {
				Entry entry;
				if (!entries.TryGetValue(name, out entry)) {
					entry = new Entry();
					entry.Content = new ReflectionProjectContent(assembly, (owner != null ? owner.CachePath : null));
					entries[name] = entry;
				}
				if ((owner != null) && !entry.Owners.Contains(owner))
					entry.Owners.Add(owner);
			}
		}

		/// <summary>Loads the assembly at a path and adds it under its full name.</summary>
		/// <param name="path">The path of the assembly file.</param>
		/// <param name="owner">The resolver that references it.</param>
		/// <returns>The reference name, or <c>null</c> if the file is no loadable assembly.</returns>
		public static string Add(string path, DotNetProjectResolver owner) {
			if (string.IsNullOrEmpty(path) || !File.Exists(path))
				return null;
			Assembly assembly;
			try {
				assembly = Assembly.LoadFrom(path);
			}
			catch (BadImageFormatException) {
				return null;
			}
			catch (FileLoadException) {
				return null;
			}
			Add(assembly, assembly.FullName, owner);
			return assembly.FullName;
		}

		/// <summary>Removes the reference of a resolver to the content with the name; the content is released with its last reference.</summary>
		/// <param name="name">The reference name.</param>
		/// <param name="owner">The resolver that references it.</param>
		public static void Remove(string name, DotNetProjectResolver owner) {
			if (name == null)
				return;
			lock (entries) {
				Entry entry;
				if (!entries.TryGetValue(name, out entry))
					return;
				entry.Owners.Remove(owner);
				if (entry.Owners.Count == 0) {
					entries.Remove(name);
					entry.Content.Dispose();
				}
			}
		}

		/// <summary>Gets the content with the reference name, or <c>null</c>.</summary>
		/// <param name="name">The reference name.</param>
		public static IProjectContent GetProjectContent(string name) {
			if (name == null)
				return null;
			lock (entries) {
				Entry entry;
				return (entries.TryGetValue(name, out entry) ? entry.Content : null);
			}
		}

		/// <summary>Gets a content whose assembly has the simple name, or <c>null</c>.</summary>
		/// <param name="partialName">The simple assembly name (e.g. <c>mscorlib</c>).</param>
		public static IProjectContent GetProjectContentWithPartialName(string partialName) {
			lock (entries) {
				foreach (Entry entry in entries.Values) {
					if (string.Compare(entry.Content.Assembly.GetName().Name, partialName, StringComparison.OrdinalIgnoreCase) == 0)
						return entry.Content;
				}
			}
			return null;
		}

		/// <summary>Gets a content of the assembly, or <c>null</c>.</summary>
		/// <param name="assembly">The assembly.</param>
		internal static ReflectionProjectContent GetProjectContent(Assembly assembly) {
			lock (entries) {
				foreach (Entry entry in entries.Values) {
					if (entry.Content.Assembly == assembly)
						return entry.Content;
				}
			}
			return null;
		}
	}
}
