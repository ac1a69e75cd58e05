/*
 * JSON monitor rule: the rule id beside its nested body.
 */
namespace SymeBex.DomainModel.JsonModel
{
    class MonitorRule
    {
        public int rule_id { get; set; }
        public MonitorRuleWithoutId monitor_rule_without_id { get; set; }
    }
}
