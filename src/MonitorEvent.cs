/*
 * Monitoring event kinds, declared out of numeric order; no member has 0, so default(MonitorEvent)
 * maps to no named event.
 */
using System.ComponentModel.DataAnnotations;

namespace SymeBex.DomainModel
{
    public enum MonitorEvent : int
    {      
        [Display(Name = "离线")]
        EVENT_OFFLINE = 2,
        [Display(Name = "上线")]
        EVENT_ONLINE = 1,       
        [Display(Name = "行驶")]
        EVENT_STARTING = 3,        
        [Display(Name = "停车")]
        EVENT_STOPED = 4,       
        [Display(Name = "原地设防(100m)")]
        EVENT_DEFENCE = 5
    }
}
