/*
 * Describes a database provider by name, description and invariant name, with equality, hashing
 * and text form based only on the invariant name.
 */
namespace LINQPad.OpenAccess.Data
{
  using System;

  public sealed class DbProviderData : IEquatable<DbProviderData>
  {
    #region Constructors

    public DbProviderData(string name, string description, string invariantName)
    {
      // Null arguments become empty strings, so the properties are never null and the members
      // below need no null checks.
      this.Name = name ?? string.Empty;
      this.Description = description ?? string.Empty;
      this.InvariantName = invariantName ?? string.Empty;
    }

    #endregion

    #region Public Properties

    public string Name { get; private set; }

    public string Description { get; private set; }

    public string InvariantName { get; private set; }

    #endregion

    #region Public Methods and Operators

    public override bool Equals(object obj)
    {
      // A non-DbProviderData object becomes null here and so compares unequal.
      return this.Equals(obj as DbProviderData);
    }

    public override int GetHashCode()
    {
      return StringComparer.InvariantCulture.GetHashCode(this.InvariantName);
    }

    public override string ToString()
    {
      return this.InvariantName;
    }

    #endregion

    #region IEquatable Members

    public bool Equals(DbProviderData other)
    {
      if (other == null)
      {
        return false;
      }

      // Name and Description are ignored, so providers differing only in those are equal.
      return string.Equals(this.InvariantName, other.InvariantName);
    }

    #endregion
  }
}
