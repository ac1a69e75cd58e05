/*
 * Holds one monitor rule's trigger history: first and last trigger times, who handled it, when,
 * and the result.
 */
using System;

namespace SymeBex.DomainModel
{
    public class MonitorHistory
    {
        public MonitorRule MonitorRule { get; set; }        
        public DateTime? FirstTriggeredTime { get; set; }
        public DateTime? LastTriggeredTime { get; set; }
        public string Handler { get; set; }
        public DateTime? HandleTime { get; set; }
        public string Result { get; set; }
    }
}
