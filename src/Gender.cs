/*
 * Gender choices with Chinese names; values skip 2, and default 0 is 男.
 */
using System.ComponentModel.DataAnnotations;

namespace SymeBex.DomainModel
{
    public enum Gender : int
    {
        [Display(Name = "男")]
        男 = 0,
        [Display(Name = "女")]
        女 = 1,
        [Display(Name = "组织")]
        组织 = 3
    }
}
