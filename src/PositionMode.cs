/*
 * Position source, cell tower or satellite; default 0 is CellTrack.
 */
using System.ComponentModel.DataAnnotations;

namespace SymeBex.DomainModel
{
    public enum PositionMode
    {
        [Display(Name = "基站定位")]
        CellTrack = 0,
        [Display(Name = "卫星定位")]
        GPS = 1
    }
}
