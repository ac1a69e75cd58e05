/*
 * Insert and delete change kinds, numbered from 1, so zero has no member.
 */
using System.ComponentModel.DataAnnotations;

namespace SymeBex.DomainModel
{
    public enum ChangeType : int
    {
        [Display(Name = "添加")]
        OPERATE_TYPE_INSERT = 1,
        [Display(Name = "删除")]
        OPERATE_TYPE_DELETE = 2
    }
}
