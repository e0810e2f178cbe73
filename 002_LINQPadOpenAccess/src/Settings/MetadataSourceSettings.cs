/*
 * Stores a metadata source's mapping type, name and path as a data-contract settings object. It
 * can be built from any IMetadataSourceInfo. Equality and hashing both go through
 * MetadataSourceInfoEqualityComparer.Default, so they stay consistent.
 */
using System;
using System.Runtime.Serialization;
using LINQPad.OpenAccess.Metadata;
using Telerik.OpenAccess.Metadata;


namespace LINQPad.OpenAccess.Settings
{
	[DataContract(Namespace = "", Name = "MetadataSource")]
	public class MetadataSourceSettings: IMetadataSourceInfo, IEquatable<IMetadataSourceInfo>
	{
		public MetadataSourceSettings()
		{
		}
		/// <summary>
		/// A null source leaves every property at its default.
		/// </summary>
		public MetadataSourceSettings(IMetadataSourceInfo metadataSourceInfo)
		{
			if (metadataSourceInfo != null)
			{
				MappingType = metadataSourceInfo.MappingType;
				Name = metadataSourceInfo.Name;
				Path = metadataSourceInfo.Path;
			}
		}
		public override bool Equals(object obj)
		{
			// An object that is not an IMetadataSourceInfo is passed on as null.
			return Equals(obj as IMetadataSourceInfo);
		}
		public override int GetHashCode()
		{
			return MetadataSourceInfoEqualityComparer.Default.GetHashCode(this);
		}
		public override string ToString()
		{
			// For example, "C:\a.dll", "Model" and Xml format as "C:\a.dll.Model (Xml)".
			return string.Format("{0}.{1} ({2})", Path, Name, MappingType);
		}
		[DataMember]
		public MappingDefinitionType MappingType
		{
			get; set;
		}
		[DataMember]
		public string Name
		{
			get; set;
		}
		[DataMember]
		public string Path
		{
			get; set;
		}
		#region IEquatable<IMetadataSourceInfo> Members
		public bool Equals(IMetadataSourceInfo other)
		{
			return MetadataSourceInfoEqualityComparer.Default.Equals(this, other);
		}
		#endregion
	}
}
