/*
 * Plate colours named in Chinese, numbered 0 to 3, so an unset value defaults to 黄色.
 */
using System.ComponentModel.DataAnnotations;

namespace SymeBex.DomainModel
{
    public enum PlateColor
    {
        [Display(Name = "黄色")]
        黄色 = 0,
        [Display(Name = "蓝色")]
        蓝色 = 1,
        [Display(Name = "黑色")]
        黑色 = 2,
        [Display(Name = "白色")]
        白色 = 3
    }
}
