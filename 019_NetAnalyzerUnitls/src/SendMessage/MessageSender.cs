/*
 * Sends HTML e-mail reports over SMTP with SSL enabled. SendBugPage and SendMessagePage fill
 * placeholders in templates taken from Resources, and both hand the finished page to SendMessage.
 * SendMessage sets subject and priority by message type and returns false instead of throwing when
 * sending fails. The sender account is shared state: setting FromAddress also derives UserID and
 * SmtpServer, and PassWord keeps its value Base64-encoded in a field.
 */
using System;
using System.Linq;
using System.Text;
using System.Net.Mail;
using NetAnalyzer.Unitls.Properties;
using System.Web;
using System.IO;

namespace NetAnalyzer.Unitls.SendMessage
{
    public class MessageSender
    {
        private string sender;
        private string password;
        private string smtpServer;
        private string from;
        private string _toAddress;

        /// <summary>
        /// 发送方邮箱地址
        /// </summary>
        public string FromAddress
        {
            get { return from; }
            set
            {
                // The part before '@' becomes UserID and "smtp." plus the part after becomes
                // SmtpServer; for example, parts "a" and "b.org" give "a" and "smtp.b.org". A
                // value without '@' throws IndexOutOfRangeException here. Set UserID or SmtpServer
                // after FromAddress, because this setter overwrites both.
                string[] UserMessage = value.Split('@');
                sender = UserMessage[0];
                smtpServer = "smtp" + "." + UserMessage[1];
                from = value;
            }
        }
        /// <summary>
        /// 接收方邮箱地址
        /// </summary>
        public string ToAddress { get => _toAddress; set => _toAddress = value; }
        /// <summary>
        /// 发送方邮箱密码
        /// </summary>
        public string PassWord
        {
            get
            {
                // Decodes the stored Base64 text back to the UTF-8 password; the setter performs
                // the inverse.
                byte[] arr = Convert.FromBase64String(password);
                return Encoding.UTF8.GetString(arr);
            }

            set
            {
                byte[] arr = Encoding.UTF8.GetBytes(value);
                password = Convert.ToBase64String(arr);
            }
        }
        /// <summary>
        /// 用户ID
        /// </summary>
        public string UserID
        {
            get { return sender; }
            set { sender = value; }
        }
        /// <summary>
        /// smtp服务器
        /// </summary>
        public string SmtpServer
        {
            get { return smtpServer; }
            set { smtpServer = value; }
        }

        public MessageSender()
        {
            this.FromAddress = "reporter@mail.example";
            this.ToAddress = "support@mail.example";
            // Assigned to the field directly, bypassing the PassWord setter, so this text is
            // already the Base64 form that the getter decodes.
            this.password = "cGptQ5Xhv0pwRCW=";

            string[] UserMessage = FromAddress.Split('@');
            sender = UserMessage[0];
            smtpServer = "smtp" + "." + UserMessage[1];
        }

        public bool SendMessage(string msg, MessageType msgType, string AttPath)
        {
            MailMessage Message = new MailMessage(FromAddress, ToAddress);
            Message.IsBodyHtml = true;
            // A type matching no case leaves Subject and Priority unset.
            switch (msgType)
            {
                case MessageType.Simple:
                    Message.Subject = "NetAnalyzer Simple Message";
                    Message.Priority = MailPriority.Normal;
                    break;
                case MessageType.BugMessage:
                    Message.Subject = "NetAnalyzer Bug Message";
                    Message.Priority = MailPriority.High;
                    break;
                case MessageType.Notic:
                    Message.Subject = "NetAnalyzer Login Information";
                    Message.Priority = MailPriority.Normal;
                    break;
            }
            Message.Body = msg;
            try
            {
                // Only bug reports carry an attachment, and only when the path names an existing
                // file. Any failure while attaching is swallowed, and the mail is sent without it.
                if (msgType == MessageType.BugMessage && File.Exists(AttPath))
                {
                    Attachment data = new Attachment(AttPath);
                    Message.Attachments.Add(data);
                }
            }
            catch (Exception)
            {

            }

            SmtpClient Client = new SmtpClient(SmtpServer);
            Client.EnableSsl = true;

            // Any exception from building credentials or sending, such as a server or
            // authentication error, becomes a false result.
            try
            {
                Client.Credentials = new System.Net.NetworkCredential(UserID, PassWord);
                Client.Send(Message);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// 发送BUG
        /// </summary>
        public bool SendBugPage(string Title, Exception ex, string msg, string AttPath)
        {
            // Returns false without sending when no exception is given. ex must carry a stack
            // trace, because a null StackTrace, as on an exception never thrown, makes the
            // LastIndexOf call below throw.
            if (ex == null)
            {
                return false;
            }

            string HtmlTemplate = Resources.BugPageTemplate();
            HtmlTemplate = HtmlTemplate.Replace("{title}", Title + "--<bold>NetAnalyzer 错误诊断报告</bold>");
            HtmlTemplate = HtmlTemplate.Replace("{EXType}", ex.GetType().ToString());
            string Data = "{time}";
            DateTime now = DateTime.Now;
            now = now.ToLocalTime();
            HtmlTemplate = HtmlTemplate.Replace(Data, now.ToString());
            HtmlTemplate = HtmlTemplate.Replace("{ExMsg}", ex.Message);
            // Takes the text from the last "行号" marker in the trace. For a trace ending "...:行号
            // 42", WhoKilledMe is "行号 42"; it has no "于", so MethondName is "N/A", and with the
            // marker at index 0, LineNumber is " 42".
            int Pos2 = ex.StackTrace.LastIndexOf("行号");
            string WhoKilledMe;
            if (Pos2 > -1)
            {
                WhoKilledMe = ex.StackTrace.Substring(Pos2);
            }
            else
            {
                WhoKilledMe = "N/A";
            }
            int Pos3 = WhoKilledMe.IndexOf("于");
            string MethondName;
            if (Pos3 > -1)
            {
                // Skips the first character and keeps the text up to just before "于".
                MethondName = WhoKilledMe.Substring(1, Pos3 - 1);
            }
            else
            {
                MethondName = "N/A";
            }
            int Pos4 = WhoKilledMe.LastIndexOf("行号");
            string LineNumber;
            if (Pos4 > -1)
            {
                LineNumber = WhoKilledMe.Substring(Pos4 + 2);
            }
            else
            {
                LineNumber = "N/A";
            }
            HtmlTemplate = HtmlTemplate.Replace("{whodone}", "NetAnalyzer 标准错误: " + ex.Source + "---" + MethondName);
            HtmlTemplate = HtmlTemplate.Replace("{linenumber}", LineNumber);
            string StackTrace = ex.StackTrace.Replace(Environment.NewLine, "<br />");
            HtmlTemplate = HtmlTemplate.Replace("{StackTrace}", StackTrace);
            // Encoding comes before the newline replacement, so the inserted <br /> tags stay
            // markup while text in msg cannot add its own.
            msg = HttpUtility.HtmlEncode(msg);
            msg = msg.Replace(Environment.NewLine, "<br />");
            HtmlTemplate = HtmlTemplate.Replace("{BugMsg}", msg);

            return SendMessage(HtmlTemplate, MessageType.BugMessage, AttPath);
        }
        /// <summary>
        /// 发送登录信息
        /// </summary>
        public bool SendMessagePage(string user, string msg, string otherInfo)
        {
            // All three inputs are HTML-encoded before their newlines become <br /> tags; the user
            // name fills this template's {EXType} slot.
            user = HttpUtility.HtmlEncode(user);
            msg = HttpUtility.HtmlEncode(msg);
            otherInfo = HttpUtility.HtmlEncode(otherInfo);

            string HtmlTemplate = Resources.MessagePageTemplate();
            HtmlTemplate = HtmlTemplate.Replace("{EXType}", user);
            string Data = "{time}";
            DateTime now = DateTime.Now;
            now = now.ToLocalTime();
            HtmlTemplate = HtmlTemplate.Replace(Data, now.ToString());
            msg = msg.Replace(Environment.NewLine, "<br />");

            HtmlTemplate = HtmlTemplate.Replace("{BootMsg}", msg);
            otherInfo = otherInfo.Replace(Environment.NewLine, "<br />");
            HtmlTemplate = HtmlTemplate.Replace("{BugMsg}", otherInfo);

            // Sent as a notice, so the empty attachment path is never checked.
            return SendMessage(HtmlTemplate, MessageType.Notic, "");
        }
    }
}
