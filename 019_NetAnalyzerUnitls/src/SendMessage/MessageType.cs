namespace NetAnalyzer.Unitls.SendMessage
{
	/// <summary>
	/// 消息样式
	/// </summary>
	public enum MessageType
	{
		/// <summary>
		/// 普通类型
		/// </summary>
		Simple,

		/// <summary>
		/// Bug信息提示类型
		/// </summary>
		BugMessage,

		/// <summary>
		/// 提示类型（带确定、取消按钮）
		/// </summary>
		Notic
	}


}
