/*
 * Maps the two multiplicities of an association end to an explorer icon, counting One and
 * ZeroOrOne alike as the single side.
 */
using LINQPad.Extensibility.DataContext;
using Telerik.OpenAccess.Metadata;

namespace LINQPad.OpenAccess.Converters
{
    /// <summary>
    /// Picks the explorer icon of an association end from its multiplicity and the opposite end's.
    /// </summary>
    public class AssociationMultiplicityToExplorerIconConverter
    {
        public ExplorerIcon ToExplorerIcon(Multiplicity multiplicity, Multiplicity oppositeMultiplicity, ExplorerIcon defaultIcon)
        {
            bool isMany = multiplicity == Multiplicity.Many;
            bool isOppositeMany = oppositeMultiplicity == Multiplicity.Many;
            // Any multiplicity outside One, ZeroOrOne and Many gives the default icon; otherwise,
            // for example, Many with an opposite ZeroOrOne gives OneToMany, and ZeroOrOne with an
            // opposite Many gives ManyToOne.
            if (!IsKnown(multiplicity) || !IsKnown(oppositeMultiplicity))
                return defaultIcon;
            if (isMany)
                return isOppositeMany ? ExplorerIcon.ManyToMany : ExplorerIcon.OneToMany;
            return isOppositeMany ? ExplorerIcon.ManyToOne : ExplorerIcon.OneToOne;
        }

        private static bool IsKnown(Multiplicity multiplicity)
        {
            return multiplicity == Multiplicity.One || multiplicity == Multiplicity.ZeroOrOne || multiplicity == Multiplicity.Many;
        }
    }
}
