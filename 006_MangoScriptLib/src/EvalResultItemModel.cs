/*
 * Plain record of one evaluation step: code, name and value strings.
 */
namespace MangoScriptLib
{
    public class EvalResultItemModel
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
