/*
 * Contract pairing a Telerik map Location with a street address string.
 */
using Telerik.Windows.Controls.Map;

namespace SymeBex.DomainModel
{
    public interface ILocation
    {
        Location Location { get; set; }
        string StreetAddress { get; set; }
    }
}
