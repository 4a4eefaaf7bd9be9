/*
 * Evaluation result: a list of step records that starts empty, plus code and final value strings.
 */
using System.Collections.Generic;

namespace MangoScriptLib
{
    public class EvalResultModel
    {
        public List<EvalResultItemModel> RecoderList { get; set; } = new List<EvalResultItemModel>();
        public string Code { get; set; }

        public string FinalValue { get; set; }
    }
}
