/*
 * Renders a DocumentModel as one HTML page by filling placeholder tokens in the template strings
 * from Resources. Each MethodModel becomes a RunContent section, with an IOContent block for its
 * example code. An anchor link for each model is grouped under its output type. MainContent then
 * receives the title, author, grouped index, sections and command count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using MangoScriptLib.API;
using MangoScriptLib.Properties;

namespace MangoScriptLib.Document
{
    public class HtmlDocument
    {

        public static string LoadDoc(DocumentModel document)
        {
            Dictionary<string, List<string>> tdic = new Dictionary<string, List<string>>();
            StringBuilder sbcode = new StringBuilder();
            foreach (MethodModel item in document.ApiList)
            {
                string prgouputContent = "";
                if (!string.IsNullOrEmpty(item.ExpCode))
                {
                    // The example is HTML-encoded and its leading line breaks removed, so it shows
                    // as written; Description, parameters and Detials are inserted as they stand.
                    prgouputContent += Resources.IOContent.Replace("$OT$", "示例代码：")
                        .Replace("$OP$", HttpUtility.HtmlEncode(item.ExpCode.TrimStart('\r', '\n')));
                }

                string discont = "";
                discont = item.Description + "<br/>适用于命令行：<span style='background-color:" +
                    (item.AdaptCmdLine == "是" ? "green" : "red") + ";color:white'>&nbsp;" + item.AdaptCmdLine + "&nbsp;</span><br/>";

                if (item.ParamList.Count > 0)
                {
                    discont += "参数说明：<br/>";
                }
                // Parameters are numbered from 1, e.g. two entries give [1] and [2].
                for (int i = 0;i<item.ParamList.Count;i++)
                {
                    discont += "&nbsp;&nbsp;["+ (i+1) + "]" + item.ParamList[i] + "<br/>";
         
                }
            
                // The anchor name set here matches the href '#Name' links built for the index.
                var runpao = Resources.RunContent
                    .Replace("$CMD$", "<a name='"+item.Name +"'>"+ item.Name+"</a>")
                        .Replace("$DSC$", discont)
                            .Replace("$CNT$", prgouputContent).Replace("$DET$", string.IsNullOrEmpty(item.Detials)?"":"<pre class='detials'>扩展信息：<br/>"+ item.Detials.Trim()+ "</pre>");
                sbcode.Append(runpao);

                //添加命令列表
                if (tdic.ContainsKey(item.OutputType.Trim()))
                {
                    tdic[item.OutputType.Trim()].Add("<a href='#" + item.Name + "'>" + item.Name + "</a>&nbsp;");
                }
                else
                {
                    List<string> tmp = new List<string>();
                    tmp.Add("<a href='#" + item.Name + "'>" + item.Name + "</a>&nbsp;");
                    tdic.Add(item.OutputType.Trim(), tmp);
                }

            }

            StringBuilder sbsub = new StringBuilder();

            foreach (var item in tdic)
            {
                sbsub.AppendLine("<strong>" + item.Key + "</strong><br/>");
                for (int i = 0; i < item.Value.Count;i++)
                {
                    sbsub.AppendLine(item.Value[i] + "<br/>");
                }
                sbsub.AppendLine("<br/><br/>");
            }

            // $LSTCOUNT$ counts every ApiList entry, including entries without ExpCode.
            return Resources.MainContent.Replace("$TIT$", document.Title).Replace("$CNT$", document.Author + "<br/>")
                .Replace("$LST$", "<br/><br/>" + sbsub.ToString()).Replace("$RUN$", sbcode.ToString())
                .Replace("$LSTCOUNT$", string.Format("共计：{0} 条命令。", document.ApiList.Count()));
            

        }
    }
}
