/*
 * Automatic versus manual operation, numbered 1 and 2 with no zero member.
 */
using System.ComponentModel.DataAnnotations;

namespace SymeBex.DomainModel
{
    public enum OperateType : int
    {
        [Display(Name = "自动")]
        Auto = 1,
        [Display(Name = "手动")]
        Manual = 2
    }
}
