/*
 * Holds what HtmlDocument.LoadDoc renders: a page title, an author line and the list of method
 * descriptions.
 */
using MangoScriptLib.API;
using System;
using System.Collections.Generic;

namespace MangoScriptLib.Document
{
    [Serializable]
    public class DocumentModel
    {
        public string Title { get; set; } = "MangoScript API说明";
        public string Author { get; set; } = "蓝鲸工作室";
        public List<MethodModel> ApiList { get; set; } = new List<MethodModel>();

    }
}
